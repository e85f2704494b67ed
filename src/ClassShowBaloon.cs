using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace QualeDex
{
    /// <summary>
    /// Shows a tray balloon with a fixed bilingual notice about SMS codes; MessageType 0 gives the
    /// lockout warning, any other value the code-lifetime notice.
    /// </summary>
    public class ClassShowBaloon
    {
        public void Show(int MessageType = 0)
        {
            Container components = new Container();
            NotifyIcon notifyIcon = new NotifyIcon(components);

            //Get full path of direcory where exe file exists
            string DirPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            //Icon Full Path.
            string IconPath = DirPath + "\\DORVOTRO.ico";

            // Expects DORVOTRO.ico next to the executable; if it is absent the Icon constructor
            // throws and no balloon appears.
            notifyIcon.Icon = new Icon(IconPath);
            notifyIcon.Visible = true;
            if (MessageType == 0) notifyIcon.BalloonTipText = ("3-ჯერ არასწორი SMS კოდის მითითების შემდეგ " +
                "მომხმარებელი დროებით იბლოკება. განბლოკვა ხდება ერთი საათის შემდეგ.\r\n" +
                "In case user enters wrong SMS code more than 3 times he/she is blocked. Unblock period is one hour.");
            else notifyIcon.BalloonTipText = ("გამოგზავნილი SMS კოდის ვალიდურია 3 წუთის განმავლობაში.\r\n" + "Sent SMS code is valid during 3 minuts.");
            notifyIcon.BalloonTipTitle = "DORVOTRO Communicator";
            // The container, with the tray icon and the timer, and the loaded icon are released on
            // the first timer tick after the balloon closes or is clicked, as the balloon may be
            // closed from inside the next ShowBalloonTip call.
            Icon TrayIcon = notifyIcon.Icon;
            Timer Release = new Timer(components);
            Release.Tick += delegate { components.Dispose(); TrayIcon.Dispose(); };
            notifyIcon.BalloonTipClosed += delegate { Release.Start(); };
            notifyIcon.BalloonTipClicked += delegate { Release.Start(); };
            notifyIcon.ShowBalloonTip(1000);
        }
    }
}
