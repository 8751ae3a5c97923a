/*
 * Starts the main form, passing two arguments when the first sorts between "0" and "9" and the
 * second is non-empty, and adds the first to the instance name. A named mutex on that name blocks
 * a second copy with the same name, while copies with different first arguments can run side by
 * side.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace メールが届いています
{
	internal static class Program
	{
		private static Mutex mutex = null;

		[STAThread]
		private static void Main(string [] args)
		{
			string sName = "メールが届いています";
			string [] sSet = new string[2];
			sSet[0] = "";
			sSet[1] = "";
			if(2==args.Length && 0<=args[0].CompareTo("0"))
			{
				if(0 >= args[0].CompareTo("9") && ""!=args[1])
				{
					sSet[0] = args[0];
					sSet[1] = args[1];
					sName += " #" + sSet[0];
				}
			}

			// 2重起動防止
			bool bCreatedNew = true;
			mutex = new Mutex(true, sName, out bCreatedNew);
			if (bCreatedNew == false)
			{
			    MessageBox.Show(null, sName + "、はすでに使用中です。"
			        , sName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
			    return;
			}

			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new Form1(sSet));

			// 2重起動防止
			mutex.ReleaseMutex();
		}
	}
}
