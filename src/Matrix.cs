namespace Pango
{
	/// <summary>
	/// An affine transformation: x_device = x_user * Xx + y_user * Xy + X0, and
	/// y_device = x_user * Yx + y_user * Yy + Y0.
	/// </summary>
	public sealed class Matrix
	{
		public Pango.Internal.MatrixHandle Handle { get; }

		public Matrix(Pango.Internal.MatrixOwnedHandle handle)
		{
			Handle = handle;
		}

		public Matrix() : this(Pango.Internal.MatrixManagedHandle.Create()) { }

		public double Xx
		{
			get => Handle.GetXx();
			set => Handle.SetXx(value);
		}

		public double Xy
		{
			get => Handle.GetXy();
			set => Handle.SetXy(value);
		}

		public double Yx
		{
			get => Handle.GetYx();
			set => Handle.SetYx(value);
		}

		public double Yy
		{
			get => Handle.GetYy();
			set => Handle.SetYy(value);
		}

		public double X0
		{
			get => Handle.GetX0();
			set => Handle.SetX0(value);
		}

		public double Y0
		{
			get => Handle.GetY0();
			set => Handle.SetY0(value);
		}
	}
}
