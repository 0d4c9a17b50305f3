/*
 * Groups shared delegate types in a class that cannot be instantiated.
 */
namespace LORDELOR.common
{
    public class Delegates
    {
        private Delegates() { }


        public delegate bool BooleanDelegate();
    }
}
