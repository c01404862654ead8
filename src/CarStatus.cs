using System;

/// <summary>
/// A car's price in gold and its attributes on the 0..5 scale of the shop's bars.
/// </summary>
[Serializable]
public class CarStatus
{
	public int Price;

	public int Attr_Acce;

	public int Attr_TopSpeed;

	public int Attr_Handling;

	public int CarLife;

	public CarStatus(int paramPrice, int paramAcce, int paramTopSpeed, int paramHandling, int paramLife)
	{
		Price = paramPrice;
		Attr_Acce = paramAcce;
		Attr_TopSpeed = paramTopSpeed;
		Attr_Handling = paramHandling;
		CarLife = paramLife;
	}
}

[Serializable]
public class AllCarStatus
{
	/// <summary>
	/// One entry per car in the shop, in the order of ResourceManager's racing cars; car 0 is free.
	/// </summary>
	[NonSerialized]
	public static CarStatus[] ALL_STATUS = new CarStatus[]
	{
		new CarStatus(0, 2, 2, 2, 3),
		new CarStatus(100, 3, 3, 3, 3),
		new CarStatus(300, 4, 4, 3, 4),
		new CarStatus(600, 5, 5, 4, 5)
	};
}
