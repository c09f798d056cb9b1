// The counter type of the saved account.
public struct SafeUInt
{
	public uint Value;

	public static implicit operator SafeUInt( uint value )
	{
		return new SafeUInt { Value = value };
	}

	public static implicit operator uint( SafeUInt value )
	{
		return value.Value;
	}

	public static explicit operator int( SafeUInt value )
	{
		return ( int )value.Value;
	}
}
