/*
 * Holds one BazaryabMantaghe record in memory and moves it to and from the database through
 * Dal.BazaryabMantaghe, with every call scoped by ContextGuid. The id constructor loads a row at
 * once through SelectRow, which fills Id, Name and Description. The other constructor leaves Id at
 * 0, so Save inserts rather than updates. Save, Delete and both LoadData overloads log any
 * exception through WebErrorLog and never rethrow. A failure therefore shows only as a false
 * result, or as fields left at their defaults.
 */
using PacketParser;
using PacketParser.Entities;
using System;

namespace AccountingUi.Bazaryab.Business
{
    class BazaryabMantaghe: PacketParser.Entities.Interfaces.IHasContext
    {
        public int Id { get; private set; }
        public string Name { get; set; } = "";

        private string _description = "";
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                // Every set runs through here, including the one from LoadData: null becomes an
                // empty string and any other value passes through FixString before it is stored.
                _description = value?.FixString() ?? "";
            }
        }

        public string ContextGuid { get; set; }
        public BazaryabMantaghe(string contextGuid, int id)
        {
            ContextGuid = contextGuid;
            LoadData(id);
        }
        public BazaryabMantaghe(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
        public bool Save()
        {
            try
            {
                // Id 0 means no database row is bound to this object: it is new, or its load found
                // nothing or failed before Id was set. The current Id, Name and Description are
                // handed to the data layer as they stand.
                if (Id == 0)
                {
                    Dal.BazaryabMantaghe db = new Dal.BazaryabMantaghe(ContextGuid);
                    db.InsertRow(Id, Name, Description);
                    
                    return true;
                }
                else
                {
                    Dal.BazaryabMantaghe db = new Dal.BazaryabMantaghe(ContextGuid);
                    db.UpdateRow(Id, Name, Description);

                    return true;
                }
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
                return false;
            }
        }

        public bool Delete()
        {
            try
            {
                Dal.BazaryabMantaghe db = new Dal.BazaryabMantaghe(ContextGuid);
                db.DeleteRow(Id);

                return true;
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
                return false;
            }
        }

        private void LoadData(int id)
        {
            try
            {
                DsAccounting ds = new Dal.BazaryabMantaghe(ContextGuid).SelectRow(id);
                LoadData(ds);
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
            }
        }

        private void LoadData(DsAccounting ds)
        {
            try
            {
                // An empty result resets Id to 0, so a later Save inserts. Name and Description
                // keep their previous values, and a null Description column leaves Description as
                // it was.
                if (ds.BazaryabMantaghe.Rows.Count > 0)
                {
                    Id = ds.BazaryabMantaghe[0].ID;
                    Name = ds.BazaryabMantaghe[0].Name;

                    if (!ds.BazaryabMantaghe[0].IsDescriptionNull())
                    {
                        Description = ds.BazaryabMantaghe[0].Description;
                    }
                }
                else
                {
                    Id = 0;
                }
            }
            catch (Exception exc)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exc);
            }
        }
    }
}
