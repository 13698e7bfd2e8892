/*
 * String keys that pair a form name with one of its grids.
 */
namespace Peltavex.Business.GridLayout
{
    public static class GridKeys
    {
        public const string ResSefaresh = "FrmResSefaresh.GridFactor";
        public const string Person = "FrmAshkhas.GridPerson";
    }
}
