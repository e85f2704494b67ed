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
            Container components_ = new Container();
            NotifyIcon notifyIcon1_ = new NotifyIcon(components_);

            //Get full path of direcory where exe file exists
            string DirPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            //Icon Full Path.
            string IconPath = DirPath + "\\DORVOTRO.ico";

            // Expects DORVOTRO.ico next to the executable; if it is absent the Icon constructor
            // throws and no balloon appears.
            notifyIcon1_.Icon = new Icon(IconPath);
            notifyIcon1_.Visible = true;
            if (MessageType == 0) notifyIcon1_.BalloonTipText = ("3-ჯერ არასწორი SMS კოდის მითითების შემდეგ " +
                "მომხმარებელი დროებით იბლოკება. განბლოკვა ხდება ერთი საათის შემდეგ.\r\n" +
                "In case user enters wrong SMS code more than 3 times he/she is blocked. Unblock period is one hour.");
            else notifyIcon1_.BalloonTipText = ("გამოგზავნილი SMS კოდის ვალიდურია 3 წუთის განმავლობაში.\r\n" + "Sent SMS code is valid during 3 minuts.");
            notifyIcon1_.BalloonTipTitle = "DORVOTRO Communicator";
            // The tray icon and its loaded icon are released on the first timer tick after the
            // balloon closes or is clicked, as the balloon may be closed from inside the next
            // ShowBalloonTip call.
            Icon TrayIcon = notifyIcon1_.Icon;
            Timer Release = new Timer(components_);
            Release.Tick += delegate { Release.Dispose(); notifyIcon1_.Dispose(); TrayIcon.Dispose(); };
            notifyIcon1_.BalloonTipClosed += delegate { Release.Start(); };
            notifyIcon1_.BalloonTipClicked += delegate { Release.Start(); };
            notifyIcon1_.ShowBalloonTip(1000);
        }
    }
}
