namespace ObvaVex.Targeting
{
	public enum CommissioningLayoutType  : int
	{
		Parameters = 0,
		Nfc,
		Modbus,
		Pribero,
		Log,

		// other spellings of the types above
		Variables = Nfc,
		Registers = Modbus,
		Logs = Log,
	}

}
