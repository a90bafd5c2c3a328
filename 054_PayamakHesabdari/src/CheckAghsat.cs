/*
 * Assigns per-type message text to a mixed list of check and installment items, then either sends
 * each item directly or hands the whole list to a send dialog. The list is walked once. Each
 * element is matched against CheckItem, CheckItemSh, GhestMItem and GhestShItem in that order, and
 * elements of any other type are left untouched. The showForm flag chosen at construction decides
 * the mode for every item at once.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PayamakDAL.Business;
using PayamakSettings.Hesabdari;
using PayamakUi.Forms.FRMOprate;
using Text = PacketParser.Text;

namespace Payamak_Hesabdari
{
    public class CheckAghsat : IHasContext
    {
        private readonly string _messageCheckM = "";
        private readonly string _messageCheckSh = "";
        private readonly string _messageAghsatM = "";
        private readonly string _messageAghsatSh = "";
        /// <summary>
        /// Held by reference, not copied, so the items the caller passed are the ones whose Message
        /// is changed.
        /// </summary>
        private readonly List<object> _list = null;
        private readonly bool _showForm = false;
        public string ContextGuid { get; set; }

        public CheckAghsat(string contextGuid, string messageCheckM, string messageCheckSh, string messageAghsatM, string messageAghsatSh, 
            List<object> list, bool showForm)
        {
            try
            {
                ContextGuid = contextGuid;
                _messageCheckSh = messageCheckSh;
                _messageCheckM = messageCheckM;
                _messageAghsatSh = messageAghsatSh;
                _messageAghsatM = messageAghsatM;
                _showForm = showForm;
                _list = list;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        /// <summary>
        /// Returns true when items were sent without a dialog or when the dialog closes with OK. It
        /// returns false when the dialog returns anything else or an exception is logged; a null
        /// list ends up in the catch and gives false.
        /// </summary>
        public bool Send()
        {
            try
            {
                for (int i = 0; i <= _list.Count - 1; i++)
                {
                    if (_list[i] is CheckItem)
                    {
                        ((CheckItem)_list[i]).Message = _messageCheckM;
                        // In dialog mode nothing is sent here; the item keeps its new message and
                        // reaches FRMSend with the rest of the list after the loop.
                        if (_showForm) 
                            _list[i] = _list[i];
                        else
                            ((CheckItem)_list[i]).Send();
                    }
                    else if (_list[i] is CheckItemSh)
                    {
                        ((CheckItemSh)_list[i]).Message = _messageCheckSh;
                        if (_showForm)
                            _list[i] = _list[i];
                        else
                            ((CheckItemSh)_list[i]).Send();
                    }
                    else if (_list[i] is GhestMItem)
                    {
                        ((GhestMItem)_list[i]).Message = _messageAghsatM;
                        if (_showForm)
                            _list[i] = _list[i];
                        else
                            ((GhestMItem)_list[i]).Send();
                    }
                    else if (_list[i] is GhestShItem)
                    {
                        ((GhestShItem)_list[i]).Message = _messageAghsatSh;
                        if (_showForm)
                            _list[i] = _list[i];
                        else
                            ((GhestShItem)_list[i]).Send();
                    }
                }

                // The dialog gets the same list instance, so it sees every message set above.
                if (_showForm)
                {
                    FRMSend fs = new FRMSend(ContextGuid, _list);
                    return fs.ShowDialog() == DialogResult.OK;
                }

                return true;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return false;
            }
        }
    }
}
