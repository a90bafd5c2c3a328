/*
 * Exposes an anonymous GET endpoint that forwards its query values to the lock service's
 * TestTask02. Once that call completes, it returns an empty 200.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace FenviRel.LockV2.API;

public partial class LockController
{
    /// <summary>
    /// TEST任務模擬
    /// </summary>
    [AllowAnonymous]
    [HttpGet("TestTask02")]
    [ProducesResponseType(StatusCodes.Status200OK)]
    public async Task<IActionResult> TestTask02(string jobOwner, string taskCatalog, string lockerLinkName, string station, string enemyKeyNoes, DateTime tragetTime)
    {
        // Splitting on '|' turns "A|B" into two entries, and an empty string into one empty entry.
        await _lockV2Service.TestTask02(jobOwner, taskCatalog, lockerLinkName, station, enemyKeyNoes.Split('|'), tragetTime);
        return Ok();
    }
}
