/*
 * Tests Mindmap and Triangle without a scene. The checks cover the ring of cells around the inner
 * grid, node directions set by type and rotation, neighbour lookup by parity, two-pass resolution,
 * gate truth tables, sources and the reader, validity, and the text dump.
 */
using Mindscaper;
using Xunit;

public class MindmapTests
{
    [Fact]
    public void BuildsBufferRingAroundInnerCells()
    {
        // With these arguments, inner cell (3, 2) holds an unknown type -1 triangle. Nodes on the
        // outer ring, such as (0, 2) and (2, 4), start on, while inner node (2, 3) starts off.
        Mindmap map = new Mindmap(4, 5, true, false);
        Assert.Equal(-1, map.getTriangleAt(3, 2).getType());
        Assert.True(map.getNodeStateAt(0, 2));
        Assert.True(map.getNodeStateAt(2, 4));
        Assert.False(map.getNodeStateAt(2, 3));
    }

    [Fact]
    public void PlacedCellTakesNodeDirectionsOfItsType()
    {
        Mindmap map = new Mindmap(5, 5, false, false);
        // Each type from 0 through 6 placed at (2, 2) replaces the cell there and is valid as
        // made.
        for(int type = 0; type <= 6; type++){
            Triangle cell = new Triangle(type, 2, 2, 2, false);
            map.setTriangleAt(cell);
            Assert.Same(cell, map.getTriangleAt(2, 2));
            Assert.True(cell.checkValid());
        }
        // Rotation 1 makes nodes 1 and 2 inputs; index 1 turns node 2 outward, leaving node 1.
        Triangle and = new Triangle(0, 1, 2, 2, false);
        and.setNodeDirection(false, 1);
        Assert.Equal(new[]{false, true, false}, and.runLogic(new[]{true, true, false}));
    }

    [Fact]
    public void NeighboursAcrossTheEdgeFollowParity()
    {
        // Cell (2, 2), with an even coordinate sum, has its third neighbour one row down at (2,
        // 1). Cell (2, 3), with an odd sum, has it one row up at (2, 4).
        Assert.Equal(new int[,]{{1, 2}, {3, 2}, {2, 1}}, NeighborCalculator.GetNeighbors(2, 2));
        Assert.Equal(new int[,]{{1, 3}, {3, 3}, {2, 4}}, NeighborCalculator.GetNeighbors(2, 3));
    }

    [Fact]
    public void ResolveReadsStatesFromBeforeThePassAndTakesTheRotatedOutput()
    {
        Mindmap map = new Mindmap(5, 5, false, false);
        map.setTriangleAt(new Triangle(4, 0, 1, 1, false));
        // Rotation 2: the OR's inputs are node 0 (the activator) and node 2 (cell 2,2), its output node 1.
        map.setTriangleAt(new Triangle(1, 2, 2, 1, false));
        map.resolveTriangles();
        // The OR, scanned after the activator, still sees its old state.
        Assert.True(map.getNodeStateAt(1, 1));
        Assert.False(map.getNodeStateAt(2, 1));
        // The second pass sees the activator's output, so the OR sets node (2, 1). Both passes
        // count as cycles.
        map.resolveTriangles();
        Assert.True(map.getNodeStateAt(2, 1));
        Assert.Equal(2, map.getCycles());
    }

    [Theory]
    [InlineData(0, false, false, false, true)]
    [InlineData(1, false, true, true, true)]
    [InlineData(2, false, true, true, false)]
    [InlineData(3, true, false, false, false)]
    public void GateWithRotationOneOutputsOnNodeZero(int type, bool none, bool first, bool second, bool both)
    {
        Triangle gate = new Triangle(type, 1, 1, 1, false);
        bool[] expected = {none, first, second, both};
        bool[][] inputs = {new[]{false, false}, new[]{true, false}, new[]{false, true}, new[]{true, true}};
        for(int k = 0; k < 4; k++){
            // Node 0 starts as the opposite of the expected output, so a pass proves the gate
            // wrote it. The inputs must come back unchanged. By these rows, type 0 is on only for
            // both inputs, type 1 for either, type 2 for exactly one, and type 3 for neither.
            bool[] nodes = {!expected[k], inputs[k][0], inputs[k][1]};
            Assert.Equal(new[]{expected[k], inputs[k][0], inputs[k][1]}, gate.runLogic(nodes));
        }
    }

    [Fact]
    public void SourcesSetEveryNodeAndReaderAddsOneTwoOrFour()
    {
        // Type 4 turns every node on and type 5 turns every node off, whatever the input.
        Assert.Equal(new[]{true, true, true}, new Triangle(4, 0, 1, 1, false).runLogic(new[]{false, true, false}));
        Assert.Equal(new[]{false, false, false}, new Triangle(5, 0, 1, 1, false).runLogic(new[]{true, true, false}));
        Triangle reader = new Triangle(6, 1, 1, 1, false);
        int[] values = {0, 1, 3, 7};
        bool[][] inputs = {new[]{false, false, false}, new[]{false, true, false}, new[]{true, false, true}, new[]{true, true, true}};
        // The expected values 0, 1, 3 and 7 rise by 0, 1, 2 and 4. So the reader keeps its value
        // between runs, and each input set adds to it.
        for(int k = 0; k < 4; k++){
            reader.runLogic(inputs[k]);
            Assert.Equal(values[k], reader.getValue());
        }
    }

    [Fact]
    public void ValidOnlyWhenEveryInnerCellFitsItsType()
    {
        // In a 3 by 3 map, (1, 1) is the only inner cell, and the map turns valid once it holds a
        // type 3 triangle.
        Mindmap map = new Mindmap(3, 3, true, true);
        Assert.False(map.checkValid());
        map.setTriangleAt(new Triangle(3, 2, 1, 1, false));
        Assert.True(map.checkValid());
        Triangle reader = new Triangle(6, 0, 1, 1, false);
        // Turning node 0 outward makes a reader invalid, and an unknown type -1 triangle is never
        // valid.
        reader.setNodeDirection(false, 0);
        Assert.False(reader.checkValid());
        Assert.False(new Triangle(-1, 0, 1, 1, false).checkValid());
    }

    [Fact]
    public void ListsInnerTrianglesThenNodeMap()
    {
        Mindmap map = new Mindmap(4, 4, false, false);
        map.setTriangleAt(new Triangle(4, 0, 1, 2, false));
        map.resolveTriangles();
        // The inner cells are listed with x outer and y inner: (1, 1), (1, 2), (2, 1), (2, 2).
        // After one pass, only the activator shows as active.
        Assert.Equal("Triangles:\n"
            + "Triangle, type -1 value 0 rotated 0 at {1,1} with activity of False\n"
            + "Triangle, type 4 value 0 rotated 0 at {1,2} with activity of True\n"
            + "Triangle, type -1 value 0 rotated 0 at {2,1} with activity of False\n"
            + "Triangle, type -1 value 0 rotated 0 at {2,2} with activity of False\n"
            + "\nNode map:\n00\n10", map.ToString());
    }
}
