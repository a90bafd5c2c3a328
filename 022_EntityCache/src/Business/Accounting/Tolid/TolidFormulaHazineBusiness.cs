/*
 * Concrete hazine entry that TolidFormulaBusiness requires in its hazine list; it adds nothing to
 * BaseHazineBusiness except construction.
 */
using EntityCache.Business.Accounting.Tolid.Base;

namespace EntityCache.Business.Accounting.Tolid
{
    public class TolidFormulaHazineBusiness : BaseHazineBusiness
    {
        #region Constructors

        public TolidFormulaHazineBusiness(string contextGuid) : base(contextGuid)
        {
        }

        #endregion
    }
}
