/*
 * Per-argument record: a stack index, a value extractor, and whether the argument collects a
 * params array of a given type.
 */
using System;

namespace LuaInterface
{
	internal struct MethodArgs
	{
		public int index;
		public ExtractValue extractValue;
		public bool isParamsArray;
		public Type paramsArrayType;
	}
}
