/*
 * Growth modes for a pool: grow by an increment or double.
 */
namespace SG
{
    public enum PoolInflationType
    {
        INCREMENT = 0,
        DOUBLE = 1,
    }
}
