/*
 * Entry point that runs the WinForms message loop with a custom ApplicationContext. The context
 * creates MainForm and, when a command-line argument is given, passes the first one to InitGame.
 * It restores the window size and position that AccountManager supplies, unless that rectangle is
 * empty, and then shows the form.
 */
using System;
using System.Windows.Forms;

namespace KingAssist
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main(string[] args)//刚打开整个程序
        {
            // When a debugger is attached, Main returns without showing any window.
            if (System.Diagnostics.Debugger.IsAttached)
            {
                return;
            }
            
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MyApplicationContext(args));
        }

        /// <summary>
        /// No form is assigned as this context's MainForm, so closing the form alone does not end
        /// Application.Run; the loop runs until ExitThread is called on the context.
        /// </summary>
        class MyApplicationContext : ApplicationContext
        {
            public MyApplicationContext(string[] args)
            {
                MainForm loginForm = new MainForm();
                if (args != null && args.Length > 0)
                {
                    loginForm.InitGame(args[0]);
                }

                // The stored rectangle is applied only when it is not empty, so the form otherwise
                // keeps its default size and position.
                FrameRect rect = AccountManager.Inst().GetFrameRect();
                if (!rect.IsEmpty())
                {
                    loginForm.Size = new System.Drawing.Size(rect.Width, rect.Height);
                    loginForm.Location = new System.Drawing.Point(rect.left, rect.top);
                }
                loginForm.Show();
            }
        }
    }


}
