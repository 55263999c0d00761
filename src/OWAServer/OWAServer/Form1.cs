/*
 * Runs a loopback request server that answers HTML and text requests with data from the Outlook
 * Inbox and Contacts folders, and links in its HTML replies point to .aspx pages. Start launches
 * one background thread. For each request, that thread opens a listener on the configured wait
 * port, reads one BinaryFormatter-serialized string command, closes the listener and dispatches on
 * the command text. Replies do not go back over that connection but through a new connection to
 * the configured send port. Stop sends the "stop" command to the wait port itself and then joins
 * the thread, while the button and tray menu states keep Start and Stop mutually enabled.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Threading;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Microsoft.Office.Interop.Outlook;
using OWAServer.Properties;

namespace OWAServer
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Holds the one listener thread. button_start_Click fills slot 0, button_stop_Click joins
        /// it, and anfragewarten aborts it through the same slot when the port cannot be opened.
        /// </summary>
        Thread[] threads = new Thread[1];
        public Form1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// BindToType always throws, so any payload whose type must be resolved through this binder
        /// fails with SerializationException. A plain serialized string, which the cast in
        /// anfragewarten expects, is read by BinaryFormatter without that lookup.
        /// </summary>
        private sealed class NurStringBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                throw new SerializationException("Nur Zeichenketten erlaubt");
            }
        }

        /// <summary>
        /// Shared by the Start button and the tray Start item. Both Start controls are disabled and
        /// both Stop controls enabled before launching, so a second listener is not started while
        /// one runs. IsBackground lets the process exit even while the thread is blocked in
        /// AcceptTcpClient.
        /// </summary>
        private void button_start_Click(object sender, EventArgs e)
        {
                        menu_Start.Enabled = false;
                        menu_Stop.Enabled = true;
                        button_start.Enabled = false;
                        button_stop.Enabled = true;
                        this.threads[0] = new Thread(new ThreadStart(anfragewarten));
                        this.threads[0].IsBackground = true;
                        this.threads[0].Start();
        }

        /// <summary>
        /// Stops the listener by acting as its client: the serialized "stop" makes anfragewarten
        /// return instead of looping, and Join then blocks the UI thread until that return. Shared
        /// with the tray Stop item.
        /// </summary>
        private void button_stop_Click(object sender, EventArgs e)
        {
            string anfragestring = "stop";

            TcpClient client = new TcpClient("127.0.0.1", Settings.Default.portwait);

            IFormatter formatter = new BinaryFormatter();
            NetworkStream stream = client.GetStream();
            formatter.Serialize(stream, anfragestring);
            stream.Close();
            client.Close();

            menu_Stop.Enabled = false;
            menu_Start.Enabled = true;
            button_start.Enabled = true;
            button_stop.Enabled = false;

            threads[0].Join();
        }
        /// <summary>
        /// Request loop on the listener thread. Each pass serves one command, and every branch
        /// below is tested in turn rather than as else-if. A command that matches none gets no
        /// reply and simply loops.
        /// </summary>
        public void anfragewarten()
        {
        // Loop head, reached again through the goto at the end. portwait is read anew each pass,
        // so a changed setting applies from the next request on.
        warten:
            int portwait = OWAServer.Properties.Settings.Default.portwait;

            bool start = true;

            IPAddress adresse = IPAddress.Parse("127.0.0.1");

            TcpListener listener = new TcpListener(adresse, portwait);
            try
            {
                listener.Start();
            }
            catch
            {
                // threads[0] is this same thread, so a port that cannot be bound ends the listener
                // after the message.
                MessageBox.Show("Ports belegt", "Fehler");
                start = false;
                threads[0].Abort();
            }
            if (start)
            {
            // One connection carries one command: the stream and listener are closed right after
            // reading, and the port is reopened on the next pass.
            TcpClient client = listener.AcceptTcpClient();

            NetworkStream stream = client.GetStream();
            IFormatter formatter = new BinaryFormatter();
            formatter.Binder = new NurStringBinder();
            string anfragestring = (string)formatter.Deserialize(stream);
            stream.Close();
            listener.Stop();

            // The only branch that leaves the loop. A failing reply is swallowed so the thread
            // still returns and the Join in button_stop_Click completes.
            if (anfragestring == "stop")
            {
                try
                {
                    antwortgeben_string("Shutting down...");
                }
                catch
                { }
                return;
            }

            // Replies with the Inbox unread count as decimal text.
            if (anfragestring == "new mails count")
            {


                Microsoft.Office.Interop.Outlook.Application oApp;
                oApp = new Microsoft.Office.Interop.Outlook.Application();

                Microsoft.Office.Interop.Outlook._NameSpace oNS;
                oNS = oApp.GetNamespace("MAPI");


                Microsoft.Office.Interop.Outlook.MAPIFolder oFolder;
                oFolder = oNS.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderInbox);
                string antwort = oFolder.UnReadItemCount.ToString();

                antwortgeben_string(antwort);

            }

            if (anfragestring == "last 10 mails")
            {
                Microsoft.Office.Interop.Outlook.Application oApp;
                oApp = new Microsoft.Office.Interop.Outlook.Application();

                Microsoft.Office.Interop.Outlook._NameSpace oNS;
                oNS = oApp.GetNamespace("MAPI");


                Microsoft.Office.Interop.Outlook.MAPIFolder oFolder;
                oFolder = oNS.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderInbox);


                int mailanzahl = oFolder.Items.Count;
                string temp = "";


                int zaehler = 0;
                // Walks the 1-based Items collection from the last position down, at most 10
                // entries: with 30 items x runs 30..21, with 4 items 4..1. Each link carries
                // position x, the same index the mailid, mailhtml and delete branches read back. A
                // non-mail item gives null and the placeholder subject.
                for (int x = mailanzahl; x > (mailanzahl - 10) && x > 0; x--)
                {
                    zaehler++;
                    Microsoft.Office.Interop.Outlook.MailItem e = oFolder.Items[x] as Microsoft.Office.Interop.Outlook.MailItem;
                    temp += zaehler.ToString() + ". <a href=\"readmail.aspx?mailid=" + x + "\"><strong>" + WebUtility.HtmlEncode(e?.Subject ?? "### Fehler beim Auslesen des Betreffs ###") + "</strong></a><br />";
                }
                
                antwortgeben_string(temp);
            }

            // True when the command is "showmails" followed by digits: "showmails25" reduces to
            // "showmails", and the next Replace keeps only "25" as the start position.
            if (System.Text.RegularExpressions.Regex.Replace(anfragestring, @"(showmails)\d+", "$1") == "showmails")
            {
                int anfang = int.Parse(System.Text.RegularExpressions.Regex.Replace(anfragestring, @"showmails(\d+)", "$1"));

                Microsoft.Office.Interop.Outlook.Application oApp;
                oApp = new Microsoft.Office.Interop.Outlook.Application();

                Microsoft.Office.Interop.Outlook._NameSpace oNS;
                oNS = oApp.GetNamespace("MAPI");


                Microsoft.Office.Interop.Outlook.MAPIFolder oFolder;
                oFolder = oNS.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderInbox);

                string temp = "";

                int zaehler = 0;


                // Lists up to 10 positions counting down from anfang, capped at the item count.
                // anfang 25 with 30 items gives 25..16, and with 20 items only 20..16. Subject
                // read failures, including non-mail items, fall back to the placeholder.
                for (int x = Math.Min(anfang, oFolder.Items.Count); x > (anfang - 10) && x > 0; x--)
                {
                    zaehler++;
                    Microsoft.Office.Interop.Outlook.MailItem e = oFolder.Items[x] as Microsoft.Office.Interop.Outlook.MailItem;
                    string betreff = "";
                    try
                    {
                        betreff = WebUtility.HtmlEncode(e.Subject.ToString());
                    }
                    catch
                    {
                        betreff = "### Fehler beim Auslesen des Betreffs ###";
                    }
                    temp += zaehler.ToString() + ". <a href=\"readmail.aspx?mailid=" + x + "\"><strong>" + betreff + "</strong></a><br />";
                }
                antwortgeben_string(temp);
                
            }


            // Total item count of the Inbox, all item types included.
            if (anfragestring == "count")
            {
                Microsoft.Office.Interop.Outlook.Application oApp;
                oApp = new Microsoft.Office.Interop.Outlook.Application();

                Microsoft.Office.Interop.Outlook._NameSpace oNS;
                oNS = oApp.GetNamespace("MAPI");


                Microsoft.Office.Interop.Outlook.MAPIFolder oFolder;
                oFolder = oNS.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderInbox);

                int mailanzahl = oFolder.Items.Count;
                string antwort = mailanzahl.ToString();
                antwortgeben_string(antwort);
            }

            if (anfragestring == "new mails")
            {
                Microsoft.Office.Interop.Outlook.Application oApp;
                oApp = new Microsoft.Office.Interop.Outlook.Application();

                Microsoft.Office.Interop.Outlook._NameSpace oNS;
                oNS = oApp.GetNamespace("MAPI");


                Microsoft.Office.Interop.Outlook.MAPIFolder oFolder;
                oFolder = oNS.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderInbox);

                int unreadmails = oFolder.UnReadItemCount;
                int mailanzahl = oFolder.Items.Count;
                string temp = "";

                int zaehler = 0;


                // Stops once as many unread mails are listed as UnReadItemCount reports: with 2
                // unread it ends at the second unread MailItem found. Non-mail items are skipped
                // without advancing zaehler.
                for (int x = mailanzahl; x > 0 && zaehler < unreadmails; x--) // von neu nach alt
                {
                    Microsoft.Office.Interop.Outlook.MailItem e = oFolder.Items[x] as Microsoft.Office.Interop.Outlook.MailItem;
                    if (e != null && e.UnRead)
                        temp += (++zaehler).ToString() + ". <a href=\"readmail.aspx?mailid=" + x + "\"><strong>" + WebUtility.HtmlEncode(e.Subject ?? "### Fehler beim Auslesen des Betreffs ###") + "</strong></a><br />";
                }
                
                antwortgeben_string(temp);
            }


            // mailid<n> returns the plain-text body at position n. Positions outside 1..Count or
            // non-mail items yield the error text, and a null body yields an empty reply.
            if (System.Text.RegularExpressions.Regex.Replace(anfragestring, @"(mailid)\d+", "$1") == "mailid")
            {
                int mailnummer = int.Parse(System.Text.RegularExpressions.Regex.Replace(anfragestring, @"mailid(\d+)", "$1"));


                Microsoft.Office.Interop.Outlook.Application oApp;
                oApp = new Microsoft.Office.Interop.Outlook.Application();

                Microsoft.Office.Interop.Outlook._NameSpace oNS;
                oNS = oApp.GetNamespace("MAPI");


                Microsoft.Office.Interop.Outlook.MAPIFolder oFolder;
                oFolder = oNS.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderInbox);

                Microsoft.Office.Interop.Outlook.MailItem e = mailnummer > 0 && mailnummer <= oFolder.Items.Count ? oFolder.Items[mailnummer] as Microsoft.Office.Interop.Outlook.MailItem : null;
                antwortgeben_string(e == null ? "### Fehler beim Auslesen der Mail ###" : e.Body ?? "");
                
            }
            // Same lookup as mailid, but returns HTMLBody.
            if (System.Text.RegularExpressions.Regex.Replace(anfragestring, @"(mailhtml)\d+", "$1") == "mailhtml")
            {
                int mailnummer = int.Parse(System.Text.RegularExpressions.Regex.Replace(anfragestring, @"mailhtml(\d+)", "$1"));


                Microsoft.Office.Interop.Outlook.Application oApp;
                oApp = new Microsoft.Office.Interop.Outlook.Application();

                Microsoft.Office.Interop.Outlook._NameSpace oNS;
                oNS = oApp.GetNamespace("MAPI");


                Microsoft.Office.Interop.Outlook.MAPIFolder oFolder;
                oFolder = oNS.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderInbox);


                Microsoft.Office.Interop.Outlook.MailItem e = mailnummer > 0 && mailnummer <= oFolder.Items.Count ? oFolder.Items[mailnummer] as Microsoft.Office.Interop.Outlook.MailItem : null;
                antwortgeben_string(e == null ? "### Fehler beim Auslesen der Mail ###" : e.HTMLBody ?? "");

            }

            // delete<n> deletes the mail at position n when it is in range and a MailItem. No
            // reply is sent for this command.
            if (System.Text.RegularExpressions.Regex.Replace(anfragestring, @"(delete)\d+", "$1") == "delete")
            {
                int mailnummer = int.Parse(System.Text.RegularExpressions.Regex.Replace(anfragestring, @"delete(\d+)", "$1"));


                Microsoft.Office.Interop.Outlook.Application oApp;
                oApp = new Microsoft.Office.Interop.Outlook.Application();

                Microsoft.Office.Interop.Outlook._NameSpace oNS;
                oNS = oApp.GetNamespace("MAPI");


                Microsoft.Office.Interop.Outlook.MAPIFolder oFolder;
                oFolder = oNS.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderInbox);

                Microsoft.Office.Interop.Outlook.MailItem e = mailnummer > 0 && mailnummer <= oFolder.Items.Count ? oFolder.Items[mailnummer] as Microsoft.Office.Interop.Outlook.MailItem : null;
                e?.Delete();
                
            }

            // Send command of the form ##SUBJECT##s##RECEIPIENT##r##MESSAGE##m, where each part
            // must be non-empty for the patterns to match. Singleline lets . match line breaks, so
            // "##SUBJECT##Hi##RECEIPIENT##x##MESSAGE##A\nB" yields subject "Hi", recipient "x" and
            // message "A\nB". No reply is sent.
            if (System.Text.RegularExpressions.Regex.Replace(anfragestring, @"(##SUBJECT##).+", "$1", System.Text.RegularExpressions.RegexOptions.Singleline) == "##SUBJECT##")
            {
                string subject = System.Text.RegularExpressions.Regex.Replace(anfragestring, @"(##SUBJECT##)(.+)##RECEIPIENT##.+##MESSAGE##.+", "$2", System.Text.RegularExpressions.RegexOptions.Singleline);
                string empfaenger = System.Text.RegularExpressions.Regex.Replace(anfragestring, @"##SUBJECT##.+##RECEIPIENT##(.+)##MESSAGE##.+", "$1", System.Text.RegularExpressions.RegexOptions.Singleline);
                string nachricht = System.Text.RegularExpressions.Regex.Replace(anfragestring, @"##SUBJECT##.+##RECEIPIENT##.+##MESSAGE##(.+)", "$1", System.Text.RegularExpressions.RegexOptions.Singleline);

                Microsoft.Office.Interop.Outlook.Application oApp;
                oApp = new Microsoft.Office.Interop.Outlook.Application();

                Microsoft.Office.Interop.Outlook._NameSpace oNS;
                oNS = oApp.GetNamespace("MAPI");

                Microsoft.Office.Interop.Outlook.MailItem newMail = (Microsoft.Office.Interop.Outlook.MailItem)oApp.CreateItem(
    Microsoft.Office.Interop.Outlook.OlItemType.olMailItem);
                newMail.Recipients.Add(empfaenger);

                newMail.Subject = subject;
                newMail.Body = nachricht;

                newMail.Send();
                
            }

                // Builds an HTML link list of all contacts. Each slot holds
                // "FileAs##ENTRYID##EntryID" so the sort orders by FileAs, and the marker is split
                // apart again for each link.
                if (anfragestring == "addressbook")
                {
                    Microsoft.Office.Interop.Outlook.Application oApp;
                    oApp = new Microsoft.Office.Interop.Outlook.Application();

                    Microsoft.Office.Interop.Outlook._NameSpace oNS;
                    oNS = oApp.GetNamespace("MAPI");


                    Microsoft.Office.Interop.Outlook.MAPIFolder oFolder;
                    oFolder = oNS.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderContacts);


                    string antwort = "";

                    int zaehler = 0;


                    string[] sortiervar = new string[oFolder.Items.Count];

                    for (int x = 1; x <= oFolder.Items.Count; x++) // von alt nach neu
                    {
                        zaehler++;

                        Microsoft.Office.Interop.Outlook.ContactItem e = oFolder.Items[x] as Microsoft.Office.Interop.Outlook.ContactItem;


                        // zaehler equals x here, and both paths write slot x-1 and leave zaehler
                        // at x. The try steps back and forward again. When a non-contact item
                        // (null e) throws before the write, zaehler stays at x-1, so the catch
                        // writes slot x-1 and its post-increment restores x.
                        try
                        {

                            zaehler -= 1;
                            sortiervar[zaehler] = e.FileAs + "##ENTRYID##" + e.EntryID.ToString();
                            zaehler += 1;
                        }
                        catch
                        {
                            sortiervar[zaehler++] = "### Fehler beim Auslesen ###";
                        }
                    }

                    Array.Sort(sortiervar);

                    foreach (string makeLink in sortiervar)
                    {
                        string makeEntryID = "";
                        string makeFileAs = "";

                        // Error entries lack the marker, so neither Replace matches and both parts
                        // become the whole error text.
                        makeEntryID = System.Text.RegularExpressions.Regex.Replace(makeLink, @".+##ENTRYID##(.+)", "$1");
                        makeFileAs = System.Text.RegularExpressions.Regex.Replace(makeLink, @"(.+)##ENTRYID##.+", "$1");

                        antwort += @"<a href=""addressdetails.aspx?addressid=" + makeEntryID + @"""><strong>" + makeFileAs + @"</strong></a><br />";
                    }

                    antwortgeben_string(antwort);
                }

                // ##ADDRESSID##<EntryID> replies with first name, last name and home number. The
                // scan checks every contact and does not stop at a match. With no match, all
                // fields stay empty and the reply is " <br />".
                if (System.Text.RegularExpressions.Regex.Replace(anfragestring, @"(##ADDRESSID##).+", "$1") == "##ADDRESSID##")
                {

                    Microsoft.Office.Interop.Outlook.Application oApp;
                    oApp = new Microsoft.Office.Interop.Outlook.Application();

                    Microsoft.Office.Interop.Outlook._NameSpace oNS;
                    oNS = oApp.GetNamespace("MAPI");


                    Microsoft.Office.Interop.Outlook.MAPIFolder oFolder;
                    oFolder = oNS.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderContacts);

                    string anfrageID = System.Text.RegularExpressions.Regex.Replace(anfragestring, @"##ADDRESSID##(.+)", "$1");


                    
                    string antwort = "";

                    string firstname = "";
                    string lastname = "";
                    string homenumber = "";

                   for (int x = 1; x <= oFolder.Items.Count; x++) // von alt nach neu
                    {

                        Microsoft.Office.Interop.Outlook.ContactItem e = oFolder.Items[x] as Microsoft.Office.Interop.Outlook.ContactItem;
                      
                        if(e != null && e.EntryID == anfrageID){
                            // Each field is read in its own try, so a null property, whose
                            // ToString throws, blanks only that field.
                            try
                            {
                                firstname = e.FirstName.ToString();
                            }
                            catch
                            {
                                firstname = "";
                            }
                            try
                            {
                                lastname = e.LastName.ToString();
                            }
                            catch
                            {
                                lastname = "";
                            }
                            try
                            {
                                homenumber = e.HomeTelephoneNumber.ToString();
                            }
                            catch
                            {
                                homenumber = "";
                            }
                        }
                    }

                    antwort = firstname + " " + lastname + "<br />" + homenumber;
                    
                    antwortgeben_string(antwort);
                }

                // Every command except "stop" ends here and starts the next pass with a fresh
                // listener.
                goto warten;
            
                }
        }

        /// <summary>
        /// Sends one reply as a new client connection to the send port on loopback, serialized the
        /// same way requests arrive. It is called from the listener thread and touches no form
        /// state.
        /// </summary>
        private static void antwortgeben_string(String antwort)
        {
            int portsend = OWAServer.Properties.Settings.Default.portsend;

            TcpClient client;
            try
            {
                client = new TcpClient("127.0.0.1", portsend);
            }
            catch (SocketException)
            {
                return; // die Webseite wartet nicht mehr auf die Antwort
            }

            NetworkStream stream_send = client.GetStream();
            IFormatter formatter_send = new BinaryFormatter();
            formatter_send.Serialize(stream_send, antwort);
            stream_send.Close();
            client.Close();
        }

        /// <summary>
        /// menu_hide and menu_Show are kept in opposite enabled states matching the window's
        /// visibility, and both Show paths below restore the same pair.
        /// </summary>
        private void hideToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Hide();
            menu_hide.Enabled = false;
            menu_Show.Enabled = true;
        }

        private void menu_Show_Click(object sender, EventArgs e)
        {
            this.Show();
            menu_hide.Enabled = true;
            menu_Show.Enabled = false;
        }

        /// <summary>
        /// Double-clicking the tray icon does the same as the Show menu item.
        /// </summary>
        private void notifyIcon1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            this.Show();
            menu_hide.Enabled = true;
            menu_Show.Enabled = false;
        }

        /// <summary>
        /// Opens the configuration form modally. Only the UI thread blocks, so the listener thread
        /// keeps serving requests meanwhile.
        /// </summary>
        private void configurationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            form_configuration form = new form_configuration();
            form.ShowDialog();
        }
    }
}
