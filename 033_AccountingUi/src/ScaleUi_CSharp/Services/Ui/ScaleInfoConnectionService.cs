/*
 * Builds the UI list of scales: GetAll fetches every scale info through propertyService and wraps
 * each one in a UiScaleInfo that receives this service and scaleService.
 */
using PacketParser.BusinessLayer;
using PacketParser.Scale.EventArguments;
using ScaleUi_CSharp.Entities.Ui;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ScaleUi_CSharp.Services.Ui;

public class ScaleInfoConnectionService
{
    private readonly ScaleInfoEventsService eventService;
    private readonly ScaleInfoService propertyService;
    private readonly ScaleInfoService scaleService;
    public event EventHandler<ScaleConnectionEventArgs> StatusChanged = (a, b) => { };

    public ScaleInfoConnectionService(ScaleInfoEventsService eventService, ScaleInfoService propertyService, ScaleInfoService scaleService)
    {
        this.eventService = eventService;
        this.propertyService = propertyService;
        this.scaleService = scaleService;
    }

    public async Task<ReturnedSaveFuncInfoWithValue<List<UiScaleInfo>>> GetAll()
    {
        var ret = new ReturnedSaveFuncInfoWithValue<List<UiScaleInfo>>();
        // The list is created before the fetch, so on an error or a null value the caller still
        // gets an empty list, with the fetch's outcome merged in by AddReturnedValue.
        ret.value = new();

        var b = await propertyService.GetAllAsync();
        ret.AddReturnedValue(b);
        if (!b.HasError && b.value != null)
        {
            foreach (var scaleInfo in b.value)
            {
                var ui = new UiScaleInfo(this, scaleInfo, scaleService);

                ret.value.Add(ui);
            }
        }
        return ret;
    }
}
