using System;
using System.Windows.Forms;
using telberix.Customs;

namespace Example
{
	/// <summary>
	/// Plays the calling program's part: opens the dialog named on the command line through the
	/// library's own entry points.
	/// </summary>
	static class Program
	{
		[STAThread]
		static int Main(string[] args)
		{
			switch (args.Length > 0 ? args[0] : string.Empty)
			{
				case "company":
					new DlgCompanyMgr().ShowDialog();
					return 0;
				case "dict":
					DlgDict.OpenDlgDict();
					return 0;
				case "news":
					if (args.Length > 1)
						DlgNewsList.OpenDlgNewsList(args[1]);
					else
						DlgNewsList.OpenDlgNewsList();
					return 0;
				case "porthead":
					new DlgPortHeadEdit().ShowDialog();
					return 0;
				case "newsdetail":
					new DlgNewsDetail().ShowDialog();
					return 0;
				default:
					Console.Error.WriteLine("usage: Example company | dict | news [VERSIONID] | porthead | newsdetail");
					return 2;
			}
		}
	}
}
