/*
 * Shared paging and change-filter parameters for request models. Page and PageSize default to 1
 * and 200 and must lie between 1 and 1000. LastModified must fall between the two date bounds
 * given in its attribute.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace PacketParser.DepartmentApiModel.RequestModel
{
    public class BaseRequestModel
    {
        [Required,
            Range(minimum: 1, maximum: 1000, ErrorMessage = "حداکثر و حداقل شماره صفحه({0}) بین {1} تا {2}  می باشد")]
        public int Page { get; set; } = 1;
        [Required,
        Range(minimum: 1, maximum: 1000, ErrorMessage = "حداکثر و حداقل تعداد صفحات({0}) بین {1} تا {2}  می باشد")]
        public int PageSize { get; set; } = 200;

        /// <summary>
        /// The default is one year before the moment the instance is created, measured in local
        /// time.
        /// </summary>
        [Required]
        [Range(typeof(DateTime), "1/1/2000", "01/01/2099", ErrorMessage = "مقدار تاریخ {0} باید در بازه {1} - {2} باشد.")]
        [DataType(DataType.DateTime)]
        public DateTime LastModified { get; set; } = DateTime.Now.AddYears(-1);
    }
}
