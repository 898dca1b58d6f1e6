namespace SyteVia.Common
{
	public static class SafeValue
	{
		/// <summary>
		/// true/false or 1/0; false for what it cannot read
		/// </summary>
		public static bool Bool(string value)
		{
			if (value == null)
				return false;

			value = value.Trim();
			return value == "1" || string.Compare(value, "true", true) == 0;
		}
	}
}
