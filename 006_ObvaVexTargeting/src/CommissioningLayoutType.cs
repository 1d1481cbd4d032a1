namespace ObvaVex.Targeting
{
	public enum CommissioningLayoutType  : int
	{
		Parameters = 0,
		Nfc,
		Modbus,
		Pribero,
		Log,
	}

}
