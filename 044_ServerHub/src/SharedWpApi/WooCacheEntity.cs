/*
 * Kinds of cached store entities with fixed values starting at 1, so 0 matches none.
 */
namespace SharedWpApi
{


    public enum  WooCacheEntity
    {
        Product = 1,
        Category = 2,
        Customer = 3,
        Order = 4,
        Attribute = 5
    }

}
