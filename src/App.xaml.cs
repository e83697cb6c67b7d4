using System.Windows;

namespace IxsaTor
{
	public partial class App : Application
	{
	}
}
