/*
 * Marks a solid rectangle on its Master's grid, with inclusive indices x1..x2 by y1..y2. vboundary
 * zeroes u and v inside the rectangle, and pboundary copies into each edge the pressure of the
 * cell just outside it.
 */
namespace Fluid_Mac_method
{
    /// <summary>
    /// 各格子点の速度をこれで上書きして、流体オブジェクト内部の速度を0に保つことをする
    /// </summary>
    public class kakutyu //流体オブジェクト
    {
        /// <summary>
        /// Set by Master's constructor; both boundary methods read and write through it.
        /// </summary>
        public Master M;
        public int x1;
        public int y1;

        public int x2;
        public int y2;
        
        public kakutyu(int x1,int y1,int x2,int y2)
        {
            this.x1 = x1;
            this.y1 = y1;
            this.x2 = x2;
            this.y2 = y2;
        }

        public void vboundary()
        {
            for(int i = x1; i <= x2; i++)
            {
                for (int j = y1; j <= y2; j++)
                {
                    M.u[i, j] = 0;
                    M.v[i, j] = 0;
                }
            }
        }
        /// <summary>
        /// Needs x1 and y1 of at least 1, and x2 and y2 below the last grid index, since it reads
        /// one cell past each edge.
        /// </summary>
        public void pboundary()
        {
            for(int i = x1; i <= x2; i++)
            {
                M.p[i, y1] = M.p[i, y1 - 1];
                M.p[i, y2] = M.p[i, y2 + 1];
            }
            for(int i = y1; i <= y2; i++)
            {
                M.p[x1, i] = M.p[x1-1,i];
                M.p[x2, i] = M.p[x2+1,i];
            }
        }
    }
}
