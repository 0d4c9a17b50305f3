/*
 * Holds four public integers, all set together by the constructor, with no other behavior.
 */
namespace LORDELOR.common
{
    public class Point4
    {
        public int A;
        public int B;
        public int C;
        public int D;

        public Point4(int a, int b, int c, int d)
        {
            A = a;
            B = b;
            C = c;
            D = d;
        }
    }
}
