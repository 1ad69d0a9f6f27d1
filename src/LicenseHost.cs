// The program's side of the licence check: JalleRexForm tells it here whether it may be used.
namespace JalleRex
{
	public class LicenseHost
	{
		public static readonly LicenseHost Current = new LicenseHost();

		public int Access
		{
			get;
			private set;
		}

		public void SetAccess(int level)
		{
			Access = level;
		}
	}
}
