/*
 * Shows two linked grids: every instalment group on top and the instalments of the selected group
 * below. LoadGroupsAsync, run on Load, reads all groups, looks up each distinct party name once
 * and binds the rows, newest modified first. Each selection change runs LoadAghsatAsync, which
 * reads the current group's instalments and binds them ordered by due date.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Aghsat;
using FormCustom;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Aghsat
{
    /// <summary>
    /// The instalment plans to receive (اقساط دریافتنی گروهی): each plan with its party, number of instalments, sum,
    /// profit and document number; the instalments of the plan selected show below it.
    /// </summary>
    public class FRMAghsatMGroup : AccountingBaseForm
    {
        private readonly DataGridView DGridGroup;
        private readonly DataGridView DGridAghsat;

        public FRMAghsatMGroup(string contextGuid, IMenuAccess menu) : base(contextGuid)
        {
            Access = menu;
            ListFormParts.SetLook(this, "اقساط دریافتنی گروهی", 900, 560, centerParent: false);
            DGridGroup = ListFormParts.NewGrid();
            // The Guid column is only used to find the instalments, so it is hidden after each
            // binding.
            DGridGroup.DataBindingComplete += (s, e) => { if (DGridGroup.Columns[nameof(GroupRow.Guid)] is DataGridViewColumn c) c.Visible = false; };
            // Quick selection changes can start overlapping loads; LoadAghsatAsync drops any
            // result that no longer matches the selection.
            DGridGroup.SelectionChanged += async (s, e) => await LoadAghsatAsync();
            DGridAghsat = ListFormParts.NewGrid();
            // Horizontal orientation puts Panel1, the groups, above Panel2, the instalments.
            var split = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
            split.Panel1.Controls.Add(DGridGroup);
            split.Panel2.Controls.Add(DGridAghsat);
            Controls.Add(split);
            KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) Close(); };
            Load += async (s, e) => await LoadGroupsAsync();
        }

        public IMenuAccess Access { get; }

        private async Task LoadGroupsAsync()
        {
            try
            {
                // A null filter is passed to read all groups; a null result becomes an empty list.
                var groups = (await AghsatM_GroupBusiness.GetAllAsync(ContextGuid, null))?.ToList() ?? new List<AghsatM_GroupBusiness>();
                var names = new Dictionary<Guid, string>();
                // One lookup per distinct party rather than per group, and a party not found shows
                // an empty name. Every group's TafsilGuid becomes a key, so the indexer below
                // cannot miss.
                foreach (var tafsilGuid in groups.Select(q => q.TafsilGuid).Distinct())
                    names[tafsilGuid] = (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, tafsilGuid))?.Name ?? "";
                if (IsDisposed)
                    return;
                DGridGroup.DataSource = groups
                    .OrderByDescending(q => q.Modified)
                    .Select(q => new GroupRow
                    {
                        Guid = q.Guid,
                        Party = names[q.TafsilGuid],
                        Count = q.Count,
                        Sum = q.Sum,
                        Profit = q.ProfitSum,
                        SanadNo = q.SanadNo,
                        Active = q.Status
                    })
                    .ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task LoadAghsatAsync()
        {
            try
            {
                // With no current group row, the lower grid is cleared.
                if (!(DGridGroup.CurrentRow?.DataBoundItem is GroupRow row))
                {
                    DGridAghsat.DataSource = null;
                    return;
                }
                var list = await AghsatMBusiness.GetAllByGroupGuidAsync(ContextGuid, row.Guid);
                // After the await, the result is dropped if the form closed or the current row is
                // now a different group, so a slower, older read cannot replace the list of the
                // group now selected.
                if (IsDisposed || !(DGridGroup.CurrentRow?.DataBoundItem is GroupRow current) || current.Guid != row.Guid)
                    return;
                DGridAghsat.DataSource = (list ?? Enumerable.Empty<AghsatMBusiness>())
                    .OrderBy(q => q.DateSarResid)
                    .Select(q => new AghsatRow
                    {
                        Number = q.Id2,
                        DateSarResid = q.DateSarResidSh,
                        Price = q.TotalPrice,
                        Received = q.ReceptionSum,
                        State = q.StatusName,
                        Description = q.Description
                    })
                    .ToList();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private sealed class GroupRow
        {
            public Guid Guid { get; set; }
            [DisplayName("طرف حساب")] public string Party { get; set; }
            [DisplayName("تعداد اقساط")] public int Count { get; set; }
            [DisplayName("جمع")] public decimal Sum { get; set; }
            [DisplayName("سود")] public decimal Profit { get; set; }
            [DisplayName("شماره سند")] public int? SanadNo { get; set; }
            [DisplayName("فعال")] public bool Active { get; set; }
        }

        private sealed class AghsatRow
        {
            [DisplayName("شماره")] public int Number { get; set; }
            [DisplayName("سررسید")] public string DateSarResid { get; set; }
            [DisplayName("مبلغ")] public decimal Price { get; set; }
            [DisplayName("دریافت شده")] public decimal Received { get; set; }
            [DisplayName("وضعیت")] public string State { get; set; }
            [DisplayName("توضیحات")] public string Description { get; set; }
        }
    }
}
