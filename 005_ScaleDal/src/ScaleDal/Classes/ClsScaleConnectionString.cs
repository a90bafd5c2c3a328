/*
 * Holds one process-wide connection string in a static, settable property.
 */
namespace ScaleDal.Classes
{
    public static class ClsScaleConnectionString
    {

        public static string ScaleConnectionString
        {
            get;
            set;
        }




    }

}
