/*
 * Runs Form1 as the program runs it and checks its answers. Each test gets a fresh copy of
 * store.xml, points OUTLOOK_STORE at it, shows the form and clicks Start. Webseite then talks to
 * the server over loopback sockets, and the expected text is built from the same XML copy, read
 * again after each change. Dispose stops a running server, then frees the form and the copy. Tests
 * run one at a time because they share the ports, Settings.Default and the process-wide
 * environment variable.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using OWAServer.Properties;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OWAServer.Tests
{
    // Form1, wie das Programm es startet: Start-Knopf, echte Sockets, eine Kopie von stubs/store.xml.
    public class Form1Tests : IDisposable
    {
        /// <summary>
        /// GetTempFileName already creates an empty file, so the copy below must overwrite it.
        /// xUnit creates one instance per test, so each test has its own store.
        /// </summary>
        private readonly string store = Path.GetTempFileName();
        /// <summary>
        /// Created before the constructor body runs, so Dispose always has a form to release.
        /// </summary>
        private readonly Form1 form = new Form1();

        public Form1Tests()
        {
            // store.xml must sit next to the test assembly.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "store.xml"), store, true);
            // The Outlook stub reads this variable on every folder lookup, so the server works on
            // this copy.
            Environment.SetEnvironmentVariable("OUTLOOK_STORE", store);
            // Button.PerformClick does nothing unless the button can be selected, which needs a
            // visible form, so Show has to come before the click.
            form.Show();
            Klick(form, "button_start");
        }

        public void Dispose()
        {
            // Tests that already stopped the server leave Stop disabled; clicking it again would
            // wait for a server that no longer listens.
            if (Feld<Button>(form, "button_stop").Enabled)
            {
                Stoppen("button_stop");
            }
            form.Dispose();
            File.Delete(store);
        }

        /// <summary>
        /// Reads a private field of the form by its name. A wrong name makes GetField return null
        /// and fails with NullReferenceException; a wrong type fails the cast.
        /// </summary>
        private static T Feld<T>(Form form, string name)
        {
            return (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private static void Klick(Form form, string name)
        {
            // The named fields are either buttons or menu items (ToolStripItem); any other type
            // fails the cast in the else branch.
            object element = Feld<object>(form, name);
            if (element is Button)
            {
                ((Button)element).PerformClick();
            }
            else
            {
                ((ToolStripItem)element).PerformClick();
            }
        }

        // Stop verbindet sich mit portwait, wo der Server zwischen zwei Anfragen kurz nicht zuhört.
        private void Stoppen(string name)
        {
            // Wiederholen repeats the click after each SocketException, sleeping 1 ms, and lets
            // the exception through after 5000 failed tries.
            Webseite.Wiederholen<SocketException>(() => Klick(form, name));
        }

        private XElement Ordner(string name)
        {
            // Loads the file anew on each call, so changes the server has saved (delete, send) are
            // seen.
            return XDocument.Load(store).Root.Element(name);
        }

        private XElement[] Mails()
        {
            // Every Inbox child counts, not only mail elements, so index i is item number i + 1 as
            // the server numbers it.
            return Ordner("Inbox").Elements().ToArray();
        }

        // Die Liste der Mails mit diesen Nummern, wie die Webseite sie zeigt; eine Besprechungsanfrage ist keine Mail.
        private string Liste(params int[] nummern)
        {
            XElement[] mails = Mails();
            // The position in the list (i + 1) and the mail number are separate. For example,
            // Liste(5, 4) gives "1. …mailid=5…" followed by "2. …mailid=4…". A missing subject
            // casts to null and, like a non-mail item, shows the error text.
            return string.Concat(nummern.Select((nummer, i) => (i + 1) + ". <a href=\"readmail.aspx?mailid=" + nummer + "\"><strong>"
                + WebUtility.HtmlEncode((mails[nummer - 1].Name == "mail" ? (string)mails[nummer - 1].Element("subject") : null) ?? "### Fehler beim Auslesen des Betreffs ###") + "</strong></a><br />"));
        }

        private int[] Ungelesen()
        {
            // A missing or false unread attribute maps to 0, which the filter drops. With unread
            // set on items 2 and 4, the result is {2, 4}.
            return Mails().Select((mail, i) => (bool?)mail.Attribute("unread") == true ? i + 1 : 0).Where(nummer => nummer > 0).ToArray();
        }

        [Fact]
        public void Count_und_new_mails_count_zaehlen_den_Posteingang()
        {
            // count covers all Inbox items, including non-mail ones; new mails count covers only
            // the unread ones.
            Assert.Equal(Mails().Length.ToString(), Webseite.Anfrage("count"));
            Assert.Equal(Ungelesen().Length.ToString(), Webseite.Anfrage("new mails count"));
        }

        [Fact]
        public void Last_10_mails_zeigt_die_neuesten_zuerst()
        {
            int anzahl = Mails().Length;
            // Needs at least ten items. With 12 items, Range(3, 10) reversed gives 12, 11, …, 3.
            Assert.Equal(Liste(Enumerable.Range(anzahl - 9, 10).Reverse().ToArray()), Webseite.Anfrage("last 10 mails"));
        }

        [Fact]
        public void Showmails_zeigt_ab_Mail_N_abwaerts_auch_ohne_Betreff()
        {
            // Precondition on the sample store: item 2 has no subject, so its list entry shows the
            // error text.
            Assert.Null(Mails()[1].Element("subject"));
            Assert.Equal(Liste(5, 4, 3, 2, 1), Webseite.Anfrage("showmails5"));
            int anzahl = Mails().Length;
            // A start number beyond the end still yields the five newest. With 12 items,
            // showmails17 lists 12, 11, 10, 9, 8.
            Assert.Equal(Liste(Enumerable.Range(anzahl - 4, 5).Reverse().ToArray()), Webseite.Anfrage("showmails" + (anzahl + 5)));
        }

        [Fact]
        public void New_mails_zeigt_die_ungelesenen()
        {
            // Newest unread first, the reverse of file order.
            Assert.Equal(Liste(Ungelesen().Reverse().ToArray()), Webseite.Anfrage("new mails"));
        }

        [Fact]
        public void Mailid_und_mailhtml_geben_den_Text_der_Mail()
        {
            Assert.Equal((string)Mails()[2].Element("body"), Webseite.Anfrage("mailid3"));
            Assert.Equal((string)Mails()[2].Element("htmlbody"), Webseite.Anfrage("mailhtml3"));
            Assert.Equal("", Webseite.Anfrage("mailid2"));
            // One number past the last item gives the error text rather than an exception.
            Assert.Equal("### Fehler beim Auslesen der Mail ###", Webseite.Anfrage("mailid" + (Mails().Length + 1)));
            Assert.Equal("### Fehler beim Auslesen der Mail ###", Webseite.Anfrage("mailhtml12"));
        }

        [Fact]
        public void Delete_loescht_die_Mail_ohne_Antwort()
        {
            XElement[] vorher = Mails();
            // delete sends no answer, so the first answer to arrive belongs to count. The
            // out-of-range delete comes first and must change nothing; delete3 then removes the
            // third item.
            Assert.Equal((vorher.Length - 1).ToString(), Webseite.Anfrage("delete" + (vorher.Length + 1), "delete3", "count"));
            // The remaining items must be unchanged and in their old order, compared as serialized
            // XML.
            Assert.Equal(vorher.Where((mail, i) => i != 2).Select(mail => mail.ToString()), Mails().Select(mail => mail.ToString()));
        }

        [Fact]
        public void Subject_schickt_die_Mail_ohne_Antwort()
        {
            // Sending also gets no answer; count proves the server is still running and that the
            // Inbox did not grow.
            Assert.Equal(Mails().Length.ToString(), Webseite.Anfrage("##SUBJECT##Termin##RECEIPIENT##anna@example.org##MESSAGE##Morgen um 10?\nBis dann", "count"));
            // Single requires SentItems to hold no mail before the test.
            XElement gesendet = Ordner("SentItems").Elements("mail").Single();
            // The newline in the message must reach the body unchanged.
            Assert.Equal("Termin|Morgen um 10?\nBis dann|anna@example.org", gesendet.Element("subject").Value + "|" + gesendet.Element("body").Value + "|" + gesendet.Element("recipient").Value);
        }

        [Fact]
        public void Addressbook_zeigt_die_Kontakte_nach_FileAs()
        {
            // Eine Verteilerliste ist kein Kontakt.
            Assert.Equal(string.Concat(Ordner("Contacts").Elements().Select(kontakt => kontakt.Name == "contact" ? new[] { kontakt.Attribute("fileas").Value, kontakt.Attribute("entryid").Value } : new[] { "### Fehler beim Auslesen ###", "### Fehler beim Auslesen ###" })
                .OrderBy(kontakt => kontakt[0]).Select(kontakt => "<a href=\"addressdetails.aspx?addressid=" + kontakt[1] + "\"><strong>" + kontakt[0] + "</strong></a><br />")),
                Webseite.Anfrage("addressbook"));
        }

        [Fact]
        public void Addressid_gibt_Name_und_Telefon_auch_ohne_Telefon()
        {
            // Only the first two contacts are checked. A missing homephone casts to null, which
            // concatenates as an empty string, so the line ends right after "<br />".
            foreach (XElement kontakt in Ordner("Contacts").Elements("contact").Take(2))
            {
                Assert.Equal(kontakt.Attribute("firstname").Value + " " + kontakt.Attribute("lastname").Value + "<br />" + (string)kontakt.Attribute("homephone"),
                    Webseite.Anfrage("##ADDRESSID##" + kontakt.Attribute("entryid").Value));
            }
        }

        [Fact]
        public void Unbekannte_Anfrage_bleibt_ohne_Antwort_und_der_Server_antwortet_weiter()
        {
            Webseite.Senden("count"); // eine Webseite, die nicht mehr auf die Antwort wartet
            // Gives the server time to deal with that first count while nothing listens on
            // portsend, before Anfrage opens it.
            Thread.Sleep(500);
            // Eine lange Reihe von Anfragen: keine darf den Stack des Servers wachsen lassen.
            Assert.Equal(Mails().Length.ToString(), Webseite.Anfrage(Enumerable.Repeat("gibt es nicht", 5000).Concat(new[] { "count" }).ToArray()));
        }

        [Fact]
        public void Stop_und_Start_aus_dem_Tray_Menue()
        {
            // Stoppen goes through Wiederholen, because Stop itself connects to portwait.
            Stoppen("menu_Stop");
            // Knoepfe gives the state in the order Start button, Stop button, Start menu item,
            // Stop menu item.
            Assert.Equal("True False True False", Knoepfe());
            Klick(form, "menu_Start");
            Assert.Equal("False True False True", Knoepfe());
            // After a restart from the menu, the server must answer again.
            Assert.Equal(Mails().Length.ToString(), Webseite.Anfrage("count"));
        }

        [Fact]
        public void Start_meldet_Ports_belegt_wenn_ein_anderes_Programm_portwait_haelt()
        {
            Stoppen("button_stop");
            // Occupies portwait on loopback before the server tries to bind it.
            TcpListener anderesProgramm = new TcpListener(IPAddress.Loopback, Settings.Default.portwait);
            anderesProgramm.Start();
            try
            {
                Klick(form, "button_start");
                Form meldung = null;
                // First throws InvalidOperationException as long as no form titled "Fehler" is
                // open, so the search is repeated until the message appears.
                Webseite.Wiederholen<InvalidOperationException>(() => meldung = Application.OpenForms.Cast<Form>().First(f => f.Text == "Fehler"));
                // Invoke runs Close on the thread that created the message's handle.
                meldung.Invoke(new Action(meldung.Close));
                // The first server thread must end within 10 seconds once the message is closed.
                Assert.True(Feld<Thread[]>(form, "threads")[0].Join(10000));
                Stoppen("button_stop");
            }
            finally
            {
                // Frees the port even when an assertion fails, so later tests can bind it.
                anderesProgramm.Stop();
            }
        }

        private string Knoepfe()
        {
            return Feld<Button>(form, "button_start").Enabled + " " + Feld<Button>(form, "button_stop").Enabled + " "
                + Feld<ToolStripItem>(form, "menu_Start").Enabled + " " + Feld<ToolStripItem>(form, "menu_Stop").Enabled;
        }

        [Fact]
        public void Configuration_speichert_die_Ports_und_der_Server_antwortet_dort()
        {
            Stoppen("button_stop");
            // The menu click returns only after the dialog has closed. So a Windows Forms timer
            // fills in the dialog: its Tick runs on this thread's message loop, checking every 100
            // ms for the dialog.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100, Enabled = true };
            timer.Tick += delegate
            {
                form_configuration dialog = Application.OpenForms.OfType<form_configuration>().FirstOrDefault();
                if (dialog != null)
                {
                    // Stopped first, so a later tick cannot click Save a second time.
                    timer.Stop();
                    Feld<NumericUpDown>(dialog, "numeric_portwait").Value = 9060;
                    Feld<NumericUpDown>(dialog, "numeric_portsend").Value = 9061;
                    Klick(dialog, "button_save");
                }
            };
            try
            {
                Klick(form, "configurationToolStripMenuItem");
                // Reload reads the stored values again, which proves that Save wrote them.
                Settings.Default.Reload();
                Assert.Equal("9060 9061", Settings.Default.portwait + " " + Settings.Default.portsend);
                Klick(form, "button_start");
                // Webseite takes its ports from Settings.Default, so it now uses 9060 and 9061 as
                // well.
                Assert.Equal(Mails().Length.ToString(), Webseite.Anfrage("count"));
                Stoppen("button_stop");
            }
            finally
            {
                // Reset restores and stores the default ports, so the following tests use them
                // again.
                Settings.Default.Reset();
            }
        }

        [Fact]
        public void Hide_Show_und_Doppelklick_schalten_Fenster_und_Menue()
        {
            // Fenster gives the state in the order form visible, Hide enabled, Show enabled.
            Klick(form, "menu_hide");
            Assert.Equal("False False True", Fenster());
            Klick(form, "menu_Show");
            Assert.Equal("True True False", Fenster());
            Klick(form, "menu_hide");
            // NotifyIcon offers no public way to raise a double click, so its non-public handler
            // is called directly with a left-button double click.
            typeof(NotifyIcon).GetMethod("OnMouseDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Feld<NotifyIcon>(form, "notifyIcon1"), new object[] { new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0) });
            Assert.Equal("True True False", Fenster());
        }

        private string Fenster()
        {
            return form.Visible + " " + Feld<ToolStripItem>(form, "menu_hide").Enabled + " " + Feld<ToolStripItem>(form, "menu_Show").Enabled;
        }
    }
}
