/*
 * Reads connection entries from the XML file data.dat in the startup folder and deletes that file
 * afterwards. GetAll walks the XML node by node. The text of a Name element becomes the pending
 * item's Title. The text of a CN element becomes its Connection, and that completes the item,
 * which is added to the list and replaced by a fresh one. The Connection getter adds
 * MultipleActiveResultSets=true to any non-empty connection string that lacks it.
 */
namespace AccountingDal.SqlServerMaliYearClass
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml;

    public class AccountingMaliYears
    {
        /// <summary>
        /// Holds the value as it was set. The getter may rewrite it in place.
        /// </summary>
        private string _connectionString;

        public static List<AccountingMaliYears> GetAll()
        {
            // Stays null unless at least one CN text was read. A missing file, a file without CN
            // text, or an error before the first CN all return null.
            List<AccountingMaliYears> list = null;
            string path = "";
            try
            {
                // The flags record which element's text comes next. Name is checked first, so if
                // both flags are set the text becomes the Title.
                bool inName = false;
                bool inConnection = false;
                path = Path.Combine(Application.StartupPath, "data.dat");
                if (!File.Exists(path))
                {
                    return null;
                }
                // With a null XmlResolver, external resources named by the document are not
                // fetched. WhitespaceHandling.None skips whitespace-only nodes.
                using (XmlTextReader reader = new XmlTextReader(path) {
                    WhitespaceHandling = WhitespaceHandling.None,
                    XmlResolver = null
                })
                {
                // One item collects fields until CN text arrives. A second Name text before that
                // overwrites the Title, and a trailing Name with no CN is dropped.
                AccountingMaliYears item = new AccountingMaliYears();
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            // Only Name and CN set a flag. Any other element leaves the flags
                            // unchanged.
                            if (reader.Name != "Name")
                            {
                                if (reader.Name == "CN")
                                {
                                    inConnection = true;
                                }
                                break;
                            }
                            inName = true;
                            break;

                        case XmlNodeType.Text:
                            if (!inName)
                            {
                                if (inConnection)
                                {
                                    item.Connection = reader.Value;
                                    inConnection = false;
                                    if (list == null)
                                    {
                                        list = new List<AccountingMaliYears>();
                                    }
                                    list.Add(item);
                                    item = new AccountingMaliYears();
                                }
                            }
                            else
                            {
                                item.Title = reader.Value;
                                inName = false;
                            }
                            break;
                    }
                }
                }
            }
            catch (Exception ex){            Serilog.Log.Error(ex,"");
}
            finally
            {
                // The file is deleted whether parsing succeeded or failed, so data.dat is read
                // only once. Errors while deleting it are ignored.
                try
                {
                    if (File.Exists(path))
                    {
                        File.Delete(path);
                    }
                }
                catch
                {
                }
            }
            return list;
        }

        public string Connection
        {
            get
            {
                // The check ignores case. For example, "Server=a;Database=b" becomes
                // "Server=a;Database=b ;MultipleActiveResultSets=true". Because the field is
                // updated, later reads add nothing more.
                if (!string.IsNullOrEmpty(this._connectionString) && !this._connectionString.ToLower().Contains("MultipleActiveResultSets=true".ToLower()))
                {
                    this._connectionString = this._connectionString + " ;MultipleActiveResultSets=true";
                }
                return this._connectionString;
            }
            set
            {
                this._connectionString = value;
            }
        }

        public string Title { get; set; }
    }
}
