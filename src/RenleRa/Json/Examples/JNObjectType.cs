namespace RenleRa.Json.Examples {
	/// <summary>
	/// Type of object that will be serialized
	/// </summary>
	public enum JNObjectType
	{
		/// <summary>
		/// This is the base class
		/// </summary>
		BaseClass,
		/// <summary>
		/// This is the subclass
		/// </summary>
		SubClass,
	}
}
