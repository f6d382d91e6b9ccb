/*
 * Builds a small PipeElementGrid by hand and checks its neighbour lookup: a corner has two
 * neighbours and a middle tile four, with no diagonals.
 */
using System.Linq;
using EduUtils.GameUtil;
using UnityEngine;
using Xunit;

public class GridTests
{
    static PipeElementGrid MakeGrid(int width, int height)
    {
        // Each tile is named "x_y" and gets a child with a Pipe, so grid[x][y].name reads back its
        // own position.
        PipeElementGrid grid = new GameObject("grid").AddComponent<PipeElementGrid>();
        grid.columns = new PipeElementArray[width];
        for (int x = 0; x < width; x++)
        {
            grid.columns[x] = new PipeElementArray(height);
            for (int y = 0; y < height; y++)
            {
                GameObject tile = new GameObject(x + "_" + y);
                tile.transform.SetParent(grid.transform);
                GameObject piece = new GameObject("straight");
                piece.AddComponent<Pipe>();
                piece.transform.SetParent(tile.transform);
                grid.columns[x].elements[y] = tile.AddComponent<PipeElement>();
            }
        }
        return grid;
    }

    static string[] Neighbors(PipeElementGrid grid, PipeElement e) =>
        grid.getNeighbors(grid.getPositionOfDirectChild(e)).Select(p => grid[p.x][p.y].name).OrderBy(n => n).ToArray();

    [Fact]
    public void NeighborsAtACornerAndInTheMiddle()
    {
        EngineHost.ResetScene(); Random.InitState(1);
        PipeElementGrid grid = MakeGrid(3, 3);
        // Count enumerates the grid, which must give all 3 x 3 = 9 elements.
        Assert.Equal(9, grid.Count());
        Assert.Equal(new[] { "0_1", "1_0" }, Neighbors(grid, grid[0][0]));
        Assert.Equal(new[] { "0_1", "1_0", "1_2", "2_1" }, Neighbors(grid, grid[1][1]));
    }
}
