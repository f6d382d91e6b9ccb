// The PipeGameMain scene: a city, stars, three lives and two inactive level templates, each a 2x2 grid
// of pipe tiles (a good route Good0-Good1 and a bad route Bad0-Bad1, each from a start to an end station).
using EduUtils.Visual;
using UnityEngine;
using static PipeElementType;

public static class PipeGameMainScene
{
    public static PipeGameMain Build()
    {
        PipeGameMain game = Scene.Obj("PipeGameMain").AddComponent<PipeGameMain>();
        game._clickFXClip = Scene.Clip("click");
        game._goodFXClip = Scene.Clip("good");
        game._badFXClip = Scene.Clip("bad");
        game._starsEffect = Scene.Stars();
        game._lifeHud = Scene.Lives(3);
        game._city = Scene.Image("City", null, 5, 0);
        game._defaultCitySprite = game._city.sprite;
        game._brightCitySprite = Scene.Blank("BrightCity");
        // Every tile is laid out solved at angle 0 (its piece turned inside it); the level scrambles them.
        game._pipeLevels = new[]
        {
            Level("Level1", new[] { CORNER, STRAIGHT, STRAIGHT, CORNER }, new float[] { 90, 0, 0, 270 }, 0, -.5f, 1.5f, 0, -.5f, 1, 1, 1.5f),
            Level("Level2", new[] { STRAIGHT, CORNER, CORNER, CORNER }, new float[] { 0, 0, 180, 270 }, -.5f, 0, 1, -.5f, 0, 1.5f, 1, 1.5f)
        };
        return game;
    }

    // Tiles Good0, Good1 (row 0) and Bad0, Bad1 (row 1), the second of each route its END tile;
    // stations: good start, good end, bad start, bad end.
    static PipeLevel Level(string name, PipeElementType[] pieces, float[] angles, params float[] stations)
    {
        GameObject root = Scene.Obj(name, null, -.5f, -.5f);
        root.SetActive(false);
        PipeLevel level = root.AddComponent<PipeLevel>();
        PipeElementGrid grid = level._atachedGrid = root.AddComponent<PipeElementGrid>();
        grid.columns = new[] { new PipeElementArray(2), new PipeElementArray(2) };
        PipeGameLevel[] checks = new PipeGameLevel[2];
        for (int r = 0; r < 2; r++)
        {
            string route = r == 0 ? "Good" : "Bad";
            PipeGameLevel check = checks[r] = Scene.Obj(route, root.transform).AddComponent<PipeGameLevel>();
            check._atachedGrid = grid;
            check._lineDrawer = check.gameObject.AddComponent<LineDrawer>();
            check.startPoint = Opening(Scene.Image(route + "Start", root.transform, stations[4 * r], stations[4 * r + 1]).gameObject);
            check.endPoint = Opening(Scene.Image(route + "End", root.transform, stations[4 * r + 2], stations[4 * r + 3]).gameObject);
            for (int x = 0; x < 2; x++)
            {
                PipeElement tile = grid.columns[x].elements[r] = Tile(route + x, root.transform, x, r, pieces[2 * r + x], angles[2 * r + x]);
                tile._type = (PipeType)x;
                tile._end = check.endPoint.transform;
            }
            Scene.Set(check, "firstPipe", grid[0][r]);
        }
        grid[0][0]._startsFromGoodStation = true;
        level._goodTarget = checks[0];
        level._badTarget = checks[1];
        return level;
    }

    // A clickable tile with a piece child for each type up to its own; a piece's openings are small
    // colliders at the middle of two of its sides (straight: left, right; corner: left, down).
    static PipeElement Tile(string name, Transform parent, float x, float y, PipeElementType type, float angle)
    {
        GameObject go = Scene.Obj(name, parent, x, y);
        go.AddComponent<BoxCollider2D>();
        for (int i = 0; i <= (int)type; i++)
        {
            GameObject piece = Scene.Image(i == 0 ? "Straight" : "Corner", go.transform).gameObject;
            piece.transform.set2DRotation(angle);
            piece.AddComponent<Pipe>().colliders = new[]
            {
                new Pipe.ColliderPair { col1 = Opening(piece, -.5f, 0), col2 = Opening(piece, .5f - i * .5f, -i * .5f) }
            };
        }
        PipeElement tile = go.AddComponent<PipeElement>();
        tile._elementType = tile._oldElementType = type;
        tile.setCurrentChildIndex((int)type);
        return tile;
    }

    static BoxCollider2D Opening(GameObject go, float x = 0, float y = 0)
    {
        BoxCollider2D col = go.AddComponent<BoxCollider2D>();
        col.size = new Vector2(.2f, .2f);
        col.offset = new Vector2(x, y);
        return col;
    }
}
