/*
 * Integrates a two-dimensional viscous incompressible flow on an N by M grid with explicit time
 * steps, keeping velocity u, v, pressure p and work arrays as public state indexed [x, y]. Each
 * step calls changeV, which forms a pressure-gradient, viscous and convective tendency for each
 * interior cell and adds dt times it. Then comes a velocity boundary routine, then changeP, which
 * iterates a pressure Poisson equation to convergence, then a pressure boundary routine. timevolve
 * pairs these with wall conditions that also call each kakutyu block; timeevolvekakutyu pairs them
 * with an inflow-outflow setup.
 */
using System;

namespace Fluid_Mac_method
{
    public class Master
    {
        public double[,] u;
        public double[,] v;
        public double[,] p;
        /// <summary>
        /// Source term of the pressure Poisson equation, filled by changeP and changePinv.
        /// </summary>
        public double[,] prhs;
        /// <summary>
        /// Per-sweep pressure correction; the solvers add it to p and sum its squares for the
        /// stopping test.
        /// </summary>
        public double[,] dp;
        /// <summary>
        /// urhs and vrhs hold velocity tendencies, filled for all cells before any velocity
        /// changes, so each update uses values from one time level.
        /// </summary>
        public double[,] urhs;
        public double[,] vrhs;
        public int modelwidth;
        public int modelheight;
        public double dx;
        public double dy;
        public double dt;
        public double Re;
        /// <summary>
        /// Ten fixed slots, of which the constructor fills only the first; every loop over the
        /// array skips null entries.
        /// </summary>
        public kakutyu[] Kakutyu;
        /// <summary>
        /// For timevolve, N and M must exceed 51, because the block at 30..50 has its pressure
        /// boundary read index 51. Each block receives this Master before any boundary routine can
        /// run. Inflow velocity and zero pressure are set before their boundary routines, so the
        /// extrapolations read defined values.
        /// </summary>
        public Master(int N, int M,double DX,double DY,double DT,double R)
        {
            
            modelwidth = N;
            modelheight = M;
            u = new double[N, M];
            v = new double[N, M];
            p = new double[N, M];
            prhs = new double[N, M];
            urhs = new double[modelwidth, modelheight];
            vrhs = new double[modelwidth, modelheight];
            dp = new double[modelwidth, modelheight];
            dx = DX;
            dy = DY;
            dt = DT;
            Re = R;
            Kakutyu = new kakutyu[10];
            Kakutyu[0] = new kakutyu(30, 30, 50, 50);
            foreach (kakutyu obstacle in Kakutyu)
            {
                if (obstacle != null)
                {
                    obstacle.M = this;
                }
            }
            vInitilizekakutyu();
            pInitializekakutyu();
            vboundarykakutyu();
            pbouundarykakutyu();
        }
        /// <summary>
        /// pkyoukaizyouken runs after vkyoukaizyouken because its wall pressure reads the just-set
        /// velocities; both run after changeV and again after changeP.
        /// </summary>
        public void timevolve()
        {
            changeV();
            vkyoukaizyouken();
            pkyoukaizyouken();
            changeP();
            vkyoukaizyouken();
            pkyoukaizyouken();
        }

        /// <summary>
        /// Does not call the block methods; the block stays still because changeV never updates
        /// cells inside it, which the constructor's setup leaves at zero.
        /// </summary>
        public void timeevolvekakutyu()
        {
              changeV();
              vboundarykakutyu();
              changeP();
              pbouundarykakutyu();

        }

        /// <summary>
        /// Treats index 1 and index width-2 (and the same in y) as no-slip walls. The wall cell is
        /// zeroed, and the outer ghost cell gets the negative of the first inner cell, so values
        /// across the wall average to zero; u[2, i] = 0.3 gives u[0, i] = -0.3. The y loop runs
        /// second, so it decides the corners.
        /// </summary>
        public void vkyoukaizyouken()
        {
            int i;
            for (i = 0; i < modelheight; i++)
            {
                u[1, i] = 0;
                v[1, i] = 0;
                u[0, i] = -u[2, i];
                v[0, i] = -v[2, i];
                u[modelwidth - 2, i] = 0;
                v[modelwidth - 2, i] = 0;
                u[modelwidth - 1, i] = -u[modelwidth - 3, i];
                v[modelwidth - 1, i] = -v[modelwidth - 3, i];
            }
            for (i = 0; i < modelwidth; i++)
            {
                u[i, 1] = 0;
                v[i, 1] = 0;
                u[i, 0] = -u[i, 2];
                v[i, 0] = -v[i, 2];
                u[i, modelheight - 2] = 0;
                v[i, modelheight - 2] = 0;
                u[i, modelheight - 1] = -u[i, modelheight - 3];
                v[i, modelheight - 1] = -v[i, modelheight - 3];
            }
            foreach (kakutyu obstacle in Kakutyu)
            {
                if (obstacle != null) { obstacle.vboundary(); }
            }
        }
        /// <summary>
        /// Sets each wall's pressure from the next inner pressure plus a viscous term in the normal
        /// velocity one cell in. With Re = 100, dx = 0.1 and u[2, i] = 0.5, p[1, i] = p[2, i] -
        /// 0.05. The outer ghost ring is not written here.
        /// </summary>
        public void pkyoukaizyouken()
        {
            int i;
            for (i = 0; i < modelheight; i++)
            {
                p[1, i] = -u[2, i] / (Re * dx) + p[2, i];
                p[modelwidth - 2, i] = (u[modelwidth - 3, i]) / (Re * dx) + p[modelwidth - 3, i];
            }
            for (i = 0; i < modelwidth; i++)
            {
                p[i, 1] = p[i, 2] - (v[i, 2]) / (Re * dy);
                p[i, modelheight - 2] = p[i, modelheight - 3] + (v[i, modelheight - 3]) / (Re * dy);
            }
            foreach (kakutyu obstacle in Kakutyu)
            {
                if(obstacle != null) { obstacle.pboundary(); }
            }
        }


        /// <summary>
        /// Sets a rotating field about the grid centre, with u proportional to the row offset, v to
        /// minus the column offset, and pressure rising with the product of the offsets. With N = M
        /// = 101 the centre is (50, 50), so i = 0 gives a = -50 and v = 50/101, about 0.495. The
        /// corner pressure is 40 * 2500 / 10201, about 9.80.
        /// </summary>
        public void Initializevortex()
        {
            int i;
            int j;
            for (i = 0; i < modelwidth; i++)
            {
                for (j = 0; j < modelheight; j++)
                {
                    float a, b;
                    a = (float)(i - (modelwidth - 1) / 2.0);
                    b = (float)(j - (modelheight - 1) / 2.0);
                    v[i, j] = -a / modelwidth;
                    u[i, j] = b / modelheight;
                    p[i, j] = 40.0f * (Math.Abs(a * b) / (modelheight * modelwidth));
                    dp[i, j] = 0.0;
                    prhs[i, j] = 0.0;
                    urhs[i, j] = 0.0;
                    vrhs[i, j] = 0.0;

                }
            }
        }
        /// <summary>
        /// The second loop overwrites every value the first wrote, giving u = 2b/M and v = 2a/N, a
        /// straining rather than rotating field, with the same pressure as Initializevortex.
        /// </summary>
        public void Initializediffusion()
        {
            int i;
            int j;
            for (i = 0; i < modelwidth; i++)
            {
                for (j = 0; j < modelheight; j++)
                {
                    u[i, j] = 0.0;
                    v[i, j] = 0.0;
                    p[i, j] = 0.0;
                    dp[i, j] = 0.0;
                    prhs[i, j] = 0.0;
                    urhs[i, j] = 0.0;
                    vrhs[i, j] = 0.0;
                }
            }
            for (i = 0; i < modelwidth; i++)
            {
                for (j = 0; j < modelheight; j++)
                {
                    float a, b;
                    a = (float)(i - (modelwidth - 1) / 2.0);
                    b = (float)(j - (modelheight - 1) / 2.0);
                    v[i, j] = 2.0 * a / modelwidth;
                    u[i, j] = 2.0 * b / modelheight;
                    p[i, j] = 40.0f * Math.Abs(a * b) / (modelheight * modelwidth);
                    dp[i, j] = 0.0;
                    prhs[i, j] = 0.0;
                    urhs[i, j] = 0.0;
                    vrhs[i, j] = 0.0;

                }
            }
        }
        /// <summary>
        /// Sets u to 0.5 in the first three columns and zero elsewhere, with v zero everywhere;
        /// these three columns match those vboundarykakutyu holds at 0.5.
        /// </summary>
        public void vInitilizekakutyu()
        {
            int i;
            int j;
            for (i = 0; i < modelwidth; i++)
            {
                for (j = 0; j < modelheight; j++)
                {


                    if (i < 3)
                    {
                        u[i, j] = 0.5;
                    }
                    else
                    {
                        u[i, j] = 0.0;
                    }
                    v[i, j] = 0.0;

                }
            }
        }
        public void pInitializekakutyu()
        {
            int i;
            int j;
            for (i = 0; i < modelwidth; i++)
            {
                for (j = 0; j < modelheight; j++)
                {
                    p[i, j] = 0.0;
                }
            }
        }


        /// <summary>
        /// Holds the left three columns as inflow and extrapolates every other edge linearly from
        /// the two cells inside it: u[N-4, i] = 0.4 and u[N-3, i] = 0.5 give u[N-2, i] = 0.6 and
        /// then u[N-1, i] = 0.7. Needs at least four cells in each direction.
        /// </summary>
        public void vboundarykakutyu()
        {
            int i;
            for (i = 0; i < modelheight; i++)
            {
                u[1, i] = 0.5;
                u[0, i] = 0.5;
                u[2, i] = 0.5;
                v[0, i] = 0.0;
                v[1, i] = 0.0;
                u[modelwidth - 2, i] = 2.0 * u[modelwidth - 3, i] - u[modelwidth - 4, i];
                u[modelwidth - 1, i] = 2.0 * u[modelwidth - 2, i] - u[modelwidth - 3, i];
                v[modelwidth - 2, i] = 2.0 * v[modelwidth - 3, i] - v[modelwidth - 4, i];
                v[modelwidth - 1, i] = 2.0 * v[modelwidth - 2, i] - v[modelwidth - 3, i];
            }
            // Running after the left-edge loop, these writes replace the 0.5 inflow in the two
            // bottom and two top rows of the first columns with extrapolated values.
            for (i = 0; i < modelwidth; i++)
            {
                u[i, 1] = 2.0 * u[i, 2] - u[i, 3];
                u[i, 0] = 2.0 * u[i, 1] - u[i, 2];
                v[i, 1] = 2.0 * v[i, 2] - v[i, 3];
                v[i, 0] = 2.0 * v[i, 1] - v[i, 2];
                u[i, modelheight - 2] = 2.0 * u[i, modelheight - 3] - u[i, modelheight - 4];
                u[i, modelheight - 1] = 2.0 * u[i, modelheight - 2] - u[i, modelheight - 3];
                v[i, modelheight - 2] = 2.0 * v[i, modelheight - 3] - v[i, modelheight - 4];
                v[i, modelheight - 1] = 2.0 * v[i, modelheight - 2] - v[i, modelheight - 3];
            }
        }

        /// <summary>
        /// Copies the nearest inner pressure into the outer ring, giving zero normal gradient; the
        /// corners take the value the first loop just wrote beside them.
        /// </summary>
        public void pbouundarykakutyu()
        {
            int i;
            for (i = 0; i < modelheight; i++)
            {
                p[0, i] = p[1, i];
                p[modelwidth - 1, i] = p[modelwidth - 2, i];
            }
            for (i = 0; i < modelwidth; i++)
            {
                p[i, 0] = p[i, 1];
                p[i, modelheight - 1] = p[i, modelheight - 2];
            }
        }

        /// <summary>
        /// Loops over 2..N-3 and 2..M-3 because the convective stencils reach two cells out on each
        /// side.
        /// </summary>
        public void changeV()
        {
            for (int i = 2; i < modelwidth-2; i++)
            {
                for (int j = 2; j < modelheight-2; j++)
                {
                    // Cells inside a block keep their tendency and velocity, but neighbouring
                    // cells still read them in their stencils.
                    bool inside = false;
                    foreach(kakutyu obstacle in Kakutyu)
                    {
                        if(obstacle != null)
                        {
                            if(i <= obstacle.x2 && i >= obstacle.x1 && j <= obstacle.y2 && j >= obstacle.y1)
                            {
                                inside = true;
                                break;
                            }
                        }
                    }
                    if (inside)
                    {
                        continue;
                    }
                        // The tendency is built in three parts: minus the central pressure
                        // gradient, the Laplacian divided by Re, and the convection terms.
                        urhs[i, j] = -(p[i + 1, j] - p[i - 1, j]) / (2.0 * dx);
                        vrhs[i, j] = -(p[i, j + 1] - p[i, j - 1]) / (2.0 * dy);
                        urhs[i, j] = urhs[i, j] + (u[i + 1, j] - 2.0 * u[i, j] + u[i - 1, j]) / (Re * dx * dx) + (u[i, j + 1] - 2.0 * u[i, j] + u[i, j - 1]) / (Re * dy * dy);
                        vrhs[i, j] = vrhs[i, j] + (v[i + 1, j] - 2.0 * v[i, j] + v[i - 1, j]) / (Re * dx * dx) + (v[i, j + 1] - 2.0 * v[i, j] + v[i, j - 1]) / (Re * dy * dy);
                        // Convection uses a fourth-order central difference plus a
                        // fourth-difference term weighted by the absolute velocity, which adds
                        // damping scaled by the local speed.
                        urhs[i, j] = urhs[i, j] - u[i, j] * (-u[i + 2, j] + 8.0 * (u[i + 1, j] - u[i - 1, j]) + u[i - 2, j]) / (12.0 * dx) - Math.Abs(u[i, j]) * (u[i + 2, j] - 4.0 * u[i + 1, j] + 6.0 * u[i, j] - 4.0 * u[i - 1, j] + u[i - 2, j]) / (4.0 * dx);
                        vrhs[i, j] = vrhs[i, j] - u[i, j] * (-v[i + 2, j] + 8.0 * (v[i + 1, j] - v[i - 1, j]) + v[i - 2, j]) / (12.0 * dx) - Math.Abs(u[i, j]) * (v[i + 2, j] - 4.0 * v[i + 1, j] + 6.0 * v[i, j] - 4.0 * v[i - 1, j] + v[i - 2, j]) / (4.0 * dx);
                        urhs[i, j] = urhs[i, j] - v[i, j] * (-u[i, j + 2] + 8.0 * (u[i, j + 1] - u[i, j - 1]) + u[i, j - 2]) / (12.0 * dy) - Math.Abs(v[i, j]) * (u[i, j + 2] - 4.0 * u[i, j + 1] + 6.0 * u[i, j] - 4.0 * u[i, j - 1] + u[i, j - 2]) / (4.0 * dy);
                        vrhs[i, j] = vrhs[i, j] - v[i, j] * (-v[i, j + 2] + 8.0 * (v[i, j + 1] - v[i, j - 1]) + v[i, j - 2]) / (12.0 * dy) - Math.Abs(v[i, j]) * (v[i, j + 2] - 4.0 * v[i, j + 1] + 6.0 * v[i, j] - 4.0 * v[i, j - 1] + v[i, j - 2]) / (4.0 * dy);
                }
            }
            // The explicit Euler update runs only after all tendencies are formed, so no cell
            // reads a neighbour already advanced in this step.
            for (int i = 2; i <= modelwidth-2; i++)
            {
                for (int j = 2; j < modelheight - 2; j++)
                {
                    bool inside = false;
                    foreach(kakutyu obstacle in Kakutyu)
                    {
                        if (obstacle != null)
                        {
                            if (i <= obstacle.x2 && i >= obstacle.x1 && j <= obstacle.y2 && j >= obstacle.y1)
                            {
                                inside = true;
                                break;
                            }
                        }
                    }
                    if (inside)
                    {
                        continue;
                    }
                    u[i, j] = u[i, j] + dt * urhs[i, j];
                    v[i, j] = v[i, j] + dt * vrhs[i, j];
                }
            }
        }


        /// <summary>
        /// Same update as changeV without the block test, run from high to low indices. Since all
        /// tendencies are formed before any velocity changes, the traversal order does not affect
        /// the result.
        /// </summary>
        public void changeVinv()
        {
            int i;
            int j;
            for (i = modelwidth - 3; i > 1; i--)
            {
                for (j = modelheight - 3; j > 1; j--)
                {
                    urhs[i, j] = -(p[i + 1, j] - p[i - 1, j]) / (2.0 * dx);
                    vrhs[i, j] = -(p[i, j + 1] - p[i, j - 1]) / (2.0 * dy);
                    urhs[i, j] = urhs[i, j] + (u[i + 1, j] - 2.0 * u[i, j] + u[i - 1, j]) / (Re * dx * dx) + (u[i, j + 1] - 2.0 * u[i, j] + u[i, j - 1]) / (Re * dy * dy);
                    vrhs[i, j] = vrhs[i, j] + (v[i + 1, j] - 2.0 * v[i, j] + v[i - 1, j]) / (Re * dx * dx) + (v[i, j + 1] - 2.0 * v[i, j] + v[i, j - 1]) / (Re * dy * dy);
                    urhs[i, j] = urhs[i, j] - u[i, j] * (-u[i + 2, j] + 8.0 * (u[i + 1, j] - u[i - 1, j]) + u[i - 2, j]) / (12.0 * dx) - Math.Abs(u[i, j]) * (u[i + 2, j] - 4.0 * u[i + 1, j] + 6.0 * u[i, j] - 4.0 * u[i - 1, j] + u[i - 2, j]) / (4.0 * dx);
                    vrhs[i, j] = vrhs[i, j] - u[i, j] * (-v[i + 2, j] + 8.0 * (v[i + 1, j] - v[i - 1, j]) + v[i - 2, j]) / (12.0 * dx) - Math.Abs(u[i, j]) * (v[i + 2, j] - 4.0 * v[i + 1, j] + 6.0 * v[i, j] - 4.0 * v[i - 1, j] + v[i - 2, j]) / (4.0 * dx);
                    urhs[i, j] = urhs[i, j] - v[i, j] * (-u[i, j + 2] + 8.0 * (u[i, j + 1] - u[i, j - 1]) + u[i, j - 2]) / (12.0 * dy) - Math.Abs(v[i, j]) * (u[i, j + 2] - 4.0 * u[i, j + 1] + 6.0 * u[i, j] - 4.0 * u[i, j - 1] + u[i, j - 2]) / (4.0 * dy);
                    vrhs[i, j] = vrhs[i, j] - v[i, j] * (-v[i, j + 2] + 8.0 * (v[i, j + 1] - v[i, j - 1]) + v[i, j - 2]) / (12.0 * dy) - Math.Abs(v[i, j]) * (v[i, j + 2] - 4.0 * v[i, j + 1] + 6.0 * v[i, j] - 4.0 * v[i, j - 1] + v[i, j - 2]) / (4.0 * dy);
                }
            }
            for (i = modelwidth - 3; i > 1; i--)
            {
                for (j = modelheight - 3; j > 1; j--)
                {
                    u[i, j] = u[i, j] + dt * urhs[i, j];
                    v[i, j] = v[i, j] + dt * vrhs[i, j];
                }
            }
        }
        /// <summary>
        /// Solves the pressure Poisson equation. The source is divergence/dt minus a*a + 2*b*c + d*d of
        /// the velocity gradients; the /dt term pulls the next step back toward zero divergence.
        /// </summary>
        public void changeP()
        {
            for (int i = 1; i < modelwidth - 1; i++)
            {
                for (int j = 1; j < modelheight - 1; j++)
                {
                    bool inside = false;
                    foreach (kakutyu obstacle in Kakutyu)
                    {
                        if (obstacle != null)
                        {
                            if (i <= obstacle.x2 && i >= obstacle.x1 && j <= obstacle.y2 && j >= obstacle.y1)
                            {
                                inside = true;
                                break;
                            }
                        }
                    }
                    if (inside)
                    {
                        continue;
                    }
                    // a, b, c, d are the central-difference derivatives du/dx, du/dy, dv/dx and
                    // dv/dy.
                    double a, b, c, d;
                    a = (u[i + 1, j] - u[i - 1, j]) / (2.0 * dx);
                    b = (u[i, j + 1] - u[i, j - 1]) / (2.0 * dy);
                    c = (v[i + 1, j] - v[i - 1, j]) / (2.0 * dx);
                    d = (v[i, j + 1] - v[i, j - 1]) / (2.0 * dy);
                    prhs[i, j] = (a + d) / dt - (a * a + 2.0 * b * c + d * d);
                }
            }
            // Each sweep updates p over the interior, including block cells, whose prhs is
            // whatever it last held. The outer ring is not written, so it acts as fixed values
            // during the solve.
            double error = 0.0;
            do
            {
                error = 0.0;
                for (int i = 1; i < modelwidth - 1; i++)
                {
                    for (int j = 1; j < modelheight - 1; j++)
                    {
                        // dp is the value that balances the discrete Laplacian against prhs, minus
                        // the current p. With dx = dy = 1, four neighbours at 1, prhs 0 and p 0,
                        // dp = 4/4 - 0 = 1.
                        dp[i, j] = (p[i + 1, j] + p[i - 1, j]) / (dx * dx) + (p[i, j + 1] + p[i, j - 1]) / (dy * dy) - prhs[i, j];
                        dp[i, j] = dp[i, j] / (2.0 / (dx * dx) + 2.0 / (dy * dy)) - p[i, j];
                        error = error + dp[i,j] * dp[i,j];
                    }
                    // A column is updated only after all its dp are found, so old values are used
                    // within a column, while column i reads column i - 1 already updated in this
                    // sweep.
                    for (int j = 1; j < modelheight - 1; j++)
                    {
                        p[i, j] = p[i, j] + dp[i, j];
                    }
                }
                // Root of the summed squared corrections divided by (N - 2)(M - 1); the loop
                // repeats until this drops below 0.001.
                error = Math.Sqrt(error / ((double)(modelwidth - 2) * (modelheight - 1)));
            } while (!(error < 0.001)) ;
        }

        /// <summary>
        /// Same solve as changeP without the block test, sweeping from the last interior column
        /// down. Here order matters, since each column reads column i + 1 already updated in the
        /// sweep.
        /// </summary>
        public void changePinv()
        {
            int i;
            int j;
            double a;
            double b;
            double c;
            double d;
            for (i = modelwidth - 2; i > 0; i--)
            {
                for (j = modelheight - 2; j > 0; j--)
                {
                    a = (u[i + 1, j] - u[i - 1, j]) / (2.0 * dx);
                    b = (u[i, j + 1] - u[i, j - 1]) / (2.0 * dy);
                    c = (v[i + 1, j] - v[i - 1, j]) / (2.0 * dx);
                    d = (v[i, j + 1] - v[i, j - 1]) / (2.0 * dy);
                    prhs[i, j] = (a + d) / dt - (a * a + 2.0 * b * c + d * d);
                }
            }
            double error = 0.0;
            do
            {
                error = 0.0;
                for (i = modelwidth - 2; i > 0; i--)
                {
                    for (j = modelheight - 2; j > 0; j--)
                    {
                        dp[i, j] = (p[i + 1, j] + p[i - 1, j]) / (dx * dx) + (p[i, j + 1] + p[i, j - 1]) / (dy * dy) - prhs[i, j];
                        dp[i, j] = dp[i, j] / (2.0 / (dx * dx) + 2.0 / (dy * dy)) - p[i, j];
                        error = error + dp[i, j] * dp[i, j];
                    }
                    for (j = modelheight - 2; j > 0; j--)
                    {
                        p[i, j] = p[i, j] + dp[i, j];
                    }
                }
                error = Math.Sqrt(error / ((double)(modelwidth - 2) * (modelheight - 1)));
            } while (!(error < 0.001));
        }
    }
}
