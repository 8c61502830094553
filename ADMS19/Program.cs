/*
 * Starts the application: loads debugger and general settings, allows only one running instance,
 * starts a notice form on its own UI thread, then reruns the main form until its static starting
 * flag turns false.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Reflection;
using CTP_V5011;

namespace ADMS19
{
    static class Program
    {
        /// <summary>
        /// Runs its own message loop on a separate STA thread; closing the form ends only that
        /// thread's loop through ExitThread.
        /// </summary>
        public static readonly Thread NOTICE_WORKING_THREAD = new Thread(() =>
            {
                NoticeWorkingForm workingForm = new NoticeWorkingForm();
                workingForm.FormClosed += (s, ev) => { Application.ExitThread(); };
                Application.Run(workingForm);
            });
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                Debugger.LoadFromXmlFile();
            }
            catch
            {
                // Any failure while loading leaves localDistribution set to false.
                Debugger.Instance.localDistribution = false;
            }
            Settings.LoadFromXmlFile();
            using (System.Threading.Mutex mutex = new System.Threading.Mutex(false, Application.ProductName))
            {
                // A zero timeout returns at once, so a second instance quits without showing
                // anything.
                if (mutex.WaitOne(0, false)) //多重起動チェック
                {
                    Application.EnableVisualStyles();
                    Application.SetCompatibleTextRenderingDefault(false);
                    SetDefaultFont(new System.Drawing.Font("Meiryo UI", 9));
                    NOTICE_WORKING_THREAD.SetApartmentState(ApartmentState.STA);
                    // Mono posts every WindowsFormsSynchronizationContext callback to the first thread
                    // that uses the class, so it is set here first; transfers then complete on this thread.
                    SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                    NOTICE_WORKING_THREAD.Start();
                    // Each time Run returns, a new main form is created while the flag stays true.
                    while (AdmsForm.ApplicationStarting)
                    {
                        Application.Run(new AdmsForm());
                    }
                    // Ends the notice thread if its form is still open.
                    if (NOTICE_WORKING_THREAD.IsAlive) {
                        NOTICE_WORKING_THREAD.Abort();
                    }
                }
            }
        }

        /// <summary>
        /// Overwrites the non-public static Control.DefaultFont through reflection; if the field is
        /// not found, nothing changes.
        /// </summary>
        private static void SetDefaultFont(System.Drawing.Font font)
        {
            // Control.DefaultFont変数を取得
            FieldInfo info = typeof(Control).GetField("DefaultFont", BindingFlags.NonPublic | BindingFlags.Static);
            if (info != null)
            {
                info.SetValue(null, font);
            }
        }
    }
}
