using System.Linq;
using UnityEngine;
using Xunit;

// One class, so the tests that share the stand-in's scene run one after another.
public class GameTests
{
    /// <summary>
    /// Single throws if no live cell, or more than one, has these coordinates, so a lookup also
    /// checks that the position is unique.
    /// </summary>
    static Tri CellAt(int x, int y)
    {
        return Object.FindObjectsOfType<Tri>().Single(t => t.xtri == x && t.ytri == y);
    }

    /// <summary>
    /// The label is read from the TextMesh on the cell's first child, so the cell needs at least
    /// one child.
    /// </summary>
    static string Label(Tri cell)
    {
        return cell.gameObject.transform.GetChild(0).gameObject.GetComponent<TextMesh>().text;
    }

    [Fact]
    public void StartDrawsEveryCellWithItsStateAndLabel()
    {
        // LoadScene clears Scene's live objects and started scripts, so cells left by an earlier
        // test are gone before this frame runs.
        Example.Program.LoadScene();
        // One frame runs Start on the game's script and on any scripts made during that Start,
        // then runs Update on all of them.
        Scene.RunFrame();
        Tri[] cells = Object.FindObjectsOfType<Tri>();
        Assert.Equal(25, cells.Length);
        // Vector3 has no Equals override, so the default struct equality compares x, y and z
        // exactly: cell (2, 3) must sit at (2, 3, 0).
        Assert.All(cells, c => Assert.Equal(new Vector3(c.xtri, c.ytri, 0), c.gameObject.transform.position));
        Assert.Equal(25, cells.Select(c => (c.xtri, c.ytri)).Distinct().Count());
        Assert.Equal("ACTIVATOR", Label(CellAt(1, 1)));
        Assert.Equal("On", CellAt(1, 1).GetComponent<MeshRenderer>().material.name);
        Assert.Equal("OR", Label(CellAt(1, 2)));
        Assert.Equal("XOR", Label(CellAt(2, 1)));
        Assert.Equal("READ\nVal:1", Label(CellAt(3, 2)));
        Assert.Equal("Off", CellAt(3, 2).GetComponent<MeshRenderer>().material.name);
        Assert.Equal("NOR", Label(CellAt(3, 3)));
        Assert.Equal("Unknown triangle type", Label(CellAt(0, 4)));
    }

    [Fact]
    public void TriDrawsPlacesSwitchesAndNamesItself()
    {
        Example.Program.LoadScene();
        Scene.RunFrame();
        Tri cell = CellAt(2, 2);
        Mesh mesh = cell.GetComponent<MeshFilter>().mesh;
        Assert.Equal(3, mesh.vertices.Length);
        Assert.Equal(new[]{2, 1, 0}, mesh.triangles);
        // For these positive values the coordinates drop the fraction: (2.9, 1.2) gives cell (2,
        // 1).
        cell.setPosition(new Vector3(2.9f, 1.2f, 0));
        Assert.Equal((2, 1), (cell.xtri, cell.ytri));
        Assert.Equal(new Vector3(2.9f, 1.2f, 0), cell.gameObject.transform.GetChild(0).position);
        cell.setOn();
        Assert.Equal("On", cell.GetComponent<MeshRenderer>().material.name);
        cell.setOff();
        Assert.Equal("Off", cell.GetComponent<MeshRenderer>().material.name);
        // A reader with value 5 shows its value on a second line once adjustName has run.
        cell.setType(6);
        cell.setValue(5);
        cell.adjustName();
        Assert.Equal("READ\nVal:5", Label(cell));
        cell.setType(3);
        cell.adjustName();
        Assert.Equal("NOR", Label(cell));
    }
}
