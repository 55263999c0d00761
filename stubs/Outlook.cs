// Stand-in for Microsoft.Office.Interop.Outlook: Outlook is a host program that does not run here,
// and no registry serves its interop assembly. Only the members that OWAServer's Form1 calls.
// The data is one XML file, named by the environment variable OUTLOOK_STORE (sample: stubs/store.xml),
// read afresh by each GetDefaultFolder call: <store><Inbox/><Contacts/><SentItems/></store>, oldest item first.
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlDefaultFolders { olFolderInbox, olFolderContacts }

    public enum OlItemType { olMailItem }

    public class Application
    {
        /// <summary>
        /// In this stub the namespace type is ignored; Outlook supports only "MAPI".
        /// </summary>
        public _NameSpace GetNamespace(string type)
        {
            return new _NameSpace();
        }

        public object CreateItem(OlItemType itemType)
        {
            return new MailItem(new XElement("mail"));
        }
    }

    public class _NameSpace
    {
        internal static string StorePfad
        {
            get { return System.Environment.GetEnvironmentVariable("OUTLOOK_STORE"); }
        }

        public MAPIFolder GetDefaultFolder(OlDefaultFolders folder)
        {
            // The folder is a snapshot of the file at this call and does not reflect later
            // changes, unlike Outlook's live folders.
            XDocument store = XDocument.Load(StorePfad);
            return new MAPIFolder(store.Root.Element(folder == OlDefaultFolders.olFolderInbox ? "Inbox" : "Contacts"));
        }
    }

    public class MAPIFolder
    {
        private readonly XElement folder;

        internal MAPIFolder(XElement folder)
        {
            this.folder = folder;
        }

        public Items Items
        {
            get { return new Items(folder); }
        }

        public int UnReadItemCount
        {
            get { return folder.Elements("mail").Count(mail => new MailItem(mail).UnRead); }
        }
    }

    public class Items
    {
        private readonly XElement folder;

        internal Items(XElement folder)
        {
            this.folder = folder;
        }

        public int Count
        {
            get { return folder.Elements().Count(); }
        }

        public object this[object index]
        {
            get
            {
                // Other items (a meeting request, a distribution list) are neither MailItem nor ContactItem.
                XElement item = folder.Elements().ElementAt((int)index - 1);
                return item.Name == "mail" ? new MailItem(item) : item.Name == "contact" ? new ContactItem(item) : (object)item;
            }
        }
    }

    public class MailItem
    {
        private readonly XElement mail;

        internal MailItem(XElement mail)
        {
            this.mail = mail;
        }

        public string Subject
        {
            get { return (string)mail.Element("subject"); }
            set { mail.SetElementValue("subject", value); }
        }

        public string Body
        {
            get { return (string)mail.Element("body"); }
            set { mail.SetElementValue("body", value); }
        }

        public bool UnRead
        {
            get { return (bool?)mail.Attribute("unread") == true; }
        }

        /// <summary>
        /// Read-only in this stub, whereas Outlook lets HTMLBody be set.
        /// </summary>
        public string HTMLBody
        {
            get { return (string)mail.Element("htmlbody"); }
        }

        public Recipients Recipients
        {
            get { return new Recipients(mail); }
        }

        public void Send()
        {
            XDocument store = XDocument.Load(_NameSpace.StorePfad);
            store.Root.Element("SentItems").Add(mail);
            store.Save(_NameSpace.StorePfad);
        }

        public void Delete()
        {
            XDocument store = mail.Document;
            mail.Remove();
            store.Save(_NameSpace.StorePfad);
        }
    }

    public class Recipients
    {
        private readonly XElement mail;

        internal Recipients(XElement mail)
        {
            this.mail = mail;
        }

        /// <summary>
        /// Returns nothing here, while Outlook's Recipients.Add returns the new Recipient.
        /// </summary>
        public void Add(string name)
        {
            mail.Add(new XElement("recipient", name));
        }
    }

    public class ContactItem
    {
        private readonly XElement contact;

        internal ContactItem(XElement contact)
        {
            this.contact = contact;
        }

        /// <summary>
        /// These contact properties are read-only in this stub; in Outlook they can be written.
        /// </summary>
        public string FileAs { get { return (string)contact.Attribute("fileas"); } }

        public string EntryID { get { return (string)contact.Attribute("entryid"); } }

        public string FirstName { get { return (string)contact.Attribute("firstname"); } }

        public string LastName { get { return (string)contact.Attribute("lastname"); } }

        public string HomeTelephoneNumber { get { return (string)contact.Attribute("homephone"); } }
    }
}
