/*
 * Keeps the AggregateDal passed to Init for static access through Dal, which stays null until Init
 * runs.
 */
namespace Server.Core.Assistance
{
    public class Initializer
    {
        private static AggregateDal _Dal;
        public static AggregateDal Dal
        {
            get
            {
                return _Dal;
            }
        }

        public static void Init(AggregateDal Dal)
        {
            _Dal = Dal;


        }
    }
}
