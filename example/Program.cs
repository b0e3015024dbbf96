using System;
using Fluid_Mac_method;

// Flow past the obstacle (cells 30..50) on a 101 x 81 grid: run the steps, then print the middle row.
int steps = args.Length > 0 ? int.Parse(args[0]) : 5;
var m = new Master(101, 81, 0.1, 0.1, 0.01, 100);
for (int n = 0; n < steps; n++)
{
    m.timeevolvekakutyu();
}
int j = 40;
Console.WriteLine($"after {steps} steps, row {j}:");
foreach (var (i, where) in new[] { (1, "inflow"), (29, "in front"), (40, "inside"), (52, "behind"), (70, "downstream") })
{
    Console.WriteLine($"  x = {i,3} {where,-10}: u = {m.u[i, j],9:F5}  v = {m.v[i, j],9:F5}  p = {m.p[i, j],9:F5}");
}
