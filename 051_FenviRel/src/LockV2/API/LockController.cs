/*
 * Exposes an anonymous GET endpoint that passes a search mode and optional key and mode text to
 * the lock service's ImgCmdSearch. It returns the service's result wrapped by ResponseHelper.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using FenviRel.Helpers;
using PacketParser.Entities.LockModels;

namespace FenviRel.LockV2.API
{
    public partial class LockController
    {

        /// <summary>
        /// 取Lrm key
        /// </summary>
        /// <param name="enemyNo"></param>
        /// <param name="key"></param>
        /// <param name="ecMode"></param>
        /// <returns></returns>
        [AllowAnonymous]
        [HttpGet("ImgCmdSearch")]
        [ProducesResponseType(StatusCodes.Status200OK)]
        public IActionResult ImgCmdSearch(EnemyKeyNoSearchMode enemyNo, string? key, string? ecMode)
        {
            var result = _lockV2Service.ImgCmdSearch(enemyNo, key, ecMode);
            // Only the one-argument overload fits here, so the result is converted from a
            // WebResponseModel, and its message comes from that model's error, warning or info
            // entries.
            return Ok(ResponseHelper.ToApiResponse(result));
        }
    }
}
