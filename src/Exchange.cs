/// <summary>How InterpolationRotation swaps the axes of a node's rotation (the names are as the code spells them).</summary>
public enum Exchange
{
	Nothing,
	ExchangeXY,
	ExchangeYZ,
	ExchangeZX,
	ExchageXYZ,
	ExchageZYX,
}

/// <summary>Which axes of a node's rotation InterpolationRotation turns over.</summary>
[System.Flags]
public enum Reverse
{
	None = 0,
	ReverseX = 1 << 0,
	ReverseY = 1 << 1,
	ReverseZ = 1 << 2,
}
