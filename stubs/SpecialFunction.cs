// Stand-in for the outside SpecialFunction class that Form1 calls for "Diffraction 3": only the
// Bessel function of the first kind of order one, handed on to MathNet.Numerics.
public class SpecialFunction
{
	public static double j1(double x)
	{
		return MathNet.Numerics.SpecialFunctions.BesselJ(1, x);
	}
}
