/*
 * Holds grid state: integer bounds and settings, plus nine double arrays of one shared size that
 * the constructor allocates and other code reads and writes through public fields.
 */
namespace Fluid_Mac_method
{
    class Mac2
    {
        /*Region decision*/
        public int IS;
        public int IE;
        public int JS;
        public int JE;

        /*初期設定変数　*/
        public int DX;
        public int DY;
        public int DT;
        public int RE;


        public int height;
        public int width;
        public double[,] u;
        public double[,] v;
        public double[,] p;

        public double[,] uu;
        public double[,] vv;
        public double[,] pp;

        public double[,] F;
        public double[,] G;
        public double[,] S;

        /// <summary>
        /// All nine arrays are height by width, with height as the first index, so one index pair
        /// addresses matching cells in each; elements start at zero, as do the integer fields until
        /// set.
        /// </summary>
        public Mac2(int height, int width)
        {
            this.height = height;
            this.width = width;
            u = new double[height, width];
            v = new double[height, width];
            p = new double[height, width];

            uu = new double[height, width];
            vv = new double[height, width];
            pp = new double[height, width];

            F = new double[height, width];
            G = new double[height, width];
            S = new double[height, width];
        }
       
    }
}
