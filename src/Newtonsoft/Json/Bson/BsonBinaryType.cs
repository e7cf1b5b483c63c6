/*
 * One-byte BSON binary subtype codes; Data is marked obsolete, and Binary is the member to use in
 * its place.
 */
using System;

namespace Newtonsoft.Json.Bson {
	internal enum BsonBinaryType : byte {
		Binary = 0x00,
		Function = 0x01,
		[Obsolete("This type has been deprecated in the BSON specification. Use Binary instead.")]
		Data = 0x02,
		Uuid = 0x03,
		Md5 = 0x05,
		UserDefined = 0x80
	}
}
