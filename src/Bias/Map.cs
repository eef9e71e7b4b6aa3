/*
 * Builds and draws a randomly generated tile map that stores one Color per tile in row-major
 * arrays indexed x + y * width. The constructor starts from all water and runs the generation
 * passes in a fixed order: land patches, quarries and lakes, coast, forests, corner softening,
 * rivers, river-corner softening and speck removal. It then merges same-coloured squares into
 * display rectangles and builds a half-resolution copy. Most painting goes through
 * floodFillRandomDiagonal, which reads the shared fields colour, floodStartColor and
 * floodFillLevel and widens the smallestX/largestX box, so each caller sets those fields before
 * the call and reads the box after it. addPatch, addLake, addFoodPatch and addRiver copy the whole
 * tile array first and copy it back when their fill fails, while setupTeams later adds player
 * influence circles that draw turns into tinted runs and corner sprites.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Bias
{
    /// <summary>
    /// Settings, colours, textures and the random generator are static, so every Map shares them,
    /// and each constructor call replaces random.
    /// </summary>
    public class Map
    {
        /// <summary>
        /// Radius in tiles, compared with a strict less-than on Euclidean distance, used both for
        /// the starting influence circles in setupTeams and for counting wood around a candidate
        /// start in getRandomBalancedStartPos.
        /// </summary>
        public static float startInfluenceSize = 20;
        /// <summary>
        /// getRandomBalancedStartPos keeps the candidate whose wood count is nearest this value, so
        /// with 100 a candidate with 95 wood in range beats one with 130.
        /// </summary>
        public static int woodTarget = 100; //if this is too high, the initial tiles will have nothing to find and wont be balanced
        /// <summary>
        /// setInfluenceForTile and drawDiagonals mix Industry tiles with player1Colour, Nature
        /// tiles with player2Colour and Nomads tiles with player3Colour.
        /// </summary>
        public static Color player1Colour = Color.FromNonPremultiplied(127, 0, 0, 255);
        public static Color player2Colour = Color.FromNonPremultiplied(127, 82, 0, 255);
        public static Color player3Colour = Color.Gray;
        /// <summary>
        /// Start tiles chosen by setupTeams, in tile coordinates rather than pixels; they stay at
        /// (0,0) until setupTeams runs.
        /// </summary>
        public static Vector2 player1Influence = new Vector2(0, 0);
        public static Vector2 player2Influence = new Vector2(0, 0);
        public static Vector2 player3Influence = new Vector2(0, 0);

        /// <summary>
        /// Static map size read by the pickTile calls in setup, by the checkPatch bounds and by the
        /// influence lookup in drawDiagonals; an instance's own width and height come from its
        /// constructor and can differ from these.
        /// </summary>
        public static int mapWidth = 500;
        public static int mapHeight = 500;

        /// <summary>
        /// Pixel edge of one tile at zoom 1; display rectangle sizes, resource patch rectangles and
        /// the drawing scale are all multiples of it.
        /// </summary>
        public static int tileSize = 10;
        /// <summary>
        /// generateMap copies this into floodFillLevel, which limits the recursion depth of a fill,
        /// meaning the length of a path from the start tile, and not the number of tiles painted.
        /// </summary>
        public static int patchSizeStart = 500; // flood fill depth of each patch
        /// <summary>
        /// random.Next(0) returns 0, so with this value every patch gets exactly patchSizeStart as
        /// its depth.
        /// </summary>
        public static int patchSizeRange = 0; // random extra flood fill depth added to patchSizeStart
        public static int patchCount = 15; // the amount of patches (different kind of tiles randomly placed that make up the map. random walks from these tiles to determine their size.)
        /// <summary>
        /// addDeserts fills only when random.Next(100) is below this, so 50 gives a 50 in 100
        /// chance; the same value is also passed to pickTile as its number of tries.
        /// </summary>
        public static int desertChance = 50; // out of 100
        /// <summary>
        /// Num marks a tile with no influence: the constructor sets every tile to it, and all the
        /// colour blending leaves such tiles untinted.
        /// </summary>
        public enum Influence
        {
            Nature,
            Nomads,
            Industry,
            Num
        }
        /// <summary>
        /// The feature presets are read through start (fixed fill depth), range (random extra
        /// depth, or the step limit for rivers), count (attempts per patch, or per map for rivers)
        /// and colour.
        /// </summary>
        public static MapFeature desert = new MapFeature(10, 50, 1, Color.Yellow);
        public static MapFeature forest = new MapFeature(50, 0, 5, Color.DarkGreen);
        public static MapFeature quarry = new MapFeature(10, 20, 2, Color.DarkGray);
        public static MapFeature lake = new MapFeature(10, 20, 2, Color.FromNonPremultiplied(0, 0, 250, 255));
        public static MapFeature river = new MapFeature(0, 200, 10, Color.FromNonPremultiplied(0, 0, 250, 255));
        public static Color brown = Color.FromNonPremultiplied(125, 62, 17, 255);
        public static MapFeature mountain = new MapFeature(500, 0, 1, brown);
        public static int minRiverLength = 5;
        public static int chancesToFindTerrain = 5; //the chances a patch has to find a tile of a specific or different terrain (so it wont stop just beacuse there isnt enough room left on the map for that terrain)

        /// <summary>
        /// Unseeded, so every run produces a different map; generation, coast chances and river
        /// walks all draw from this one generator.
        /// </summary>
        public static Random random;
        /// <summary>
        /// Fill colour painted by floodFillRandomDiagonal; a fill that lands on a tile already of
        /// this colour returns success at once without painting or widening the bounds.
        /// </summary>
        public Color colour;
        /// <summary>
        /// Colour of the tile a fill starts on; the fill only spreads into neighbours that have
        /// exactly this colour.
        /// </summary>
        public Color floodStartColor;

        /// <summary>
        /// Terrain colour per tile, the array every generation pass reads and writes; exact
        /// Color.Blue marks open sea.
        /// </summary>
        public Color[] tiles;
        public Color[] influenceTiles;
        /// <summary>
        /// intTiles packs tiles and intInfluenceTiles packs influenceTiles as R + G*256 + B*65536,
        /// so draw can compare colours as ints.
        /// </summary>
        public int[] intTiles;
        public int[] intInfluenceTiles;
        /// <summary>
        /// Each entry is the average of one 2x2 block of tiles.
        /// </summary>
        public Color[] tilesView2; // map at 50% zoom (because we need that too)
        /// <summary>
        /// True where a tile is exactly Color.Green once all generation passes have finished.
        /// </summary>
        public bool[] greenTiles;
        public ResourceType[] resourceTypes; // None if it has no resource, else the type
        public Influence[] influenceMap; // the influence map
        /// <summary>
        /// Depth limit for the current fill: a tile reached at a level above it is painted but does
        /// not spread further.
        /// </summary>
        public int floodFillLevel;
        public int width;
        public int height;
        public static Texture2D grass01angle0;
        public static Texture2D grass01angle90;
        public static Texture2D grass01angle180;
        public static Texture2D grass01angle270;
        public static Texture2D river01angle0;
        public static Texture2D river01angle90;
        public static Texture2D river01angle180;
        public static Texture2D river01angle270;

        public Color defaultColor = Color.Blue;
        public int mode = 0;
        /// <summary>
        /// Inclusive bounding box of the tiles painted by fills since the last resetPatchSize; the
        /// reset values (width+1, height+1, -1, -1) are replaced by the first painted tile, so if
        /// they are still in place nothing was painted.
        /// </summary>
        public int smallestX;
        public int smallestY;
        public int largestX;
        public int largestY;
        /// <summary>
        /// generateMap adds one rectangle for each iteration in which any tile was painted;
        /// quarries, lakes and forests are then placed inside these rectangles.
        /// </summary>
        public List<Rectangle> patches; // the map is painted with patches every render cycle, so that the edge of a patch doesn't remain blocky.
        /// <summary>
        /// Corner wedges found by generateDiagonalTiles and drawn by drawDiagonals; setupTeams
        /// rebuilds the list.
        /// </summary>
        public List<Diagonal> diagonalsList;
        /// <summary>
        /// Pixel rectangles of the forest fills that succeeded in addFoodPatch.
        /// </summary>
        public List<ResourcePatch> resourcePatches;
        /// <summary>
        /// Keys are 1D tile indices. Each value's X and Y are tile coordinates, but its width and
        /// height are pixels (tileSize times the square size).
        /// </summary>
        public Hashtable displayTiles; // the display tiles hashtable
        /// <summary>
        /// Filled by setupView with the keys of displayTiles in row order.
        /// </summary>
        public int[] indices; // contains all the indices to draw now
        public int[] displayTilesWidth; // the width of the rectangle as the key in the hashtable

        public float[] pathCount; // count the amount the terrain on the map have been landed on, so paths can be levelled
        /// <summary>
        /// Marks the tiles already covered by a merged square so that later squares cannot overlap
        /// them; single-tile entries do not set it.
        /// </summary>
        public bool[] filledTiles; // filled by largest rectangles
        public bool[] boolDisplayTiles; // if its true it contains a value in displayTiles
        public List<int> coastTiles;
        /// <summary>
        /// Incremented once for every tile any flood fill paints, across all fills.
        /// </summary>
        public int drawCounter = 0;
        public static long ticksTotal = 0;
        public static int drawCount = 0;

        /// <summary>
        /// Allocates every per-tile array at width * height and then generates the whole map inside
        /// construction, using the static feature settings and a freshly created static random.
        /// </summary>
        public Map(int width, int height)
        {
            this.width = width;
            this.height = height;
            displayTiles = new Hashtable();
            displayTilesWidth = new int[width * height];
            boolDisplayTiles = new bool[width * height];
            pathCount = new float[width * height];
            influenceMap = new Influence[width * height];
            coastTiles = new List<int>();

            diagonalsList = new List<Diagonal>();
            patches = new List<Rectangle>();
            resourcePatches = new List<ResourcePatch>();
            random = new Random();
            tiles = new Color[this.width * this.height];
            influenceTiles = new Color[this.width * this.height];
            intTiles = new int[this.width * this.height];
            intInfluenceTiles = new int[this.width * this.height];
            greenTiles = new bool[this.width * this.height];
            resourceTypes = new ResourceType[this.width * this.height];
            // Every tile starts as sea with no resource and no influence; the land passes grow out
            // of this.
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    tiles[x + y * width] = Color.Blue;
                    influenceTiles[x + y * width] = Color.Blue;
                    resourceTypes[x + y * width] = ResourceType.None;
                    pathCount[x + y * width] = 0;
                    influenceMap[x + y * width] = Influence.Num;
                }
            }

            // Land comes first because the later passes pick their start tiles by Color.Green, so
            // quarries, lakes, coast and forests can only appear on tiles that generateMap
            // painted.
            generateMap();
            // Quarries and lakes are placed before the coast exists, so they can start on any
            // green tile, including ones that createCoast would otherwise have turned yellow.
            generateMapFeatures();
            // The coast only turns green tiles next to exact Color.Blue yellow, so tiles painted
            // in other colours by the earlier passes are left as they are.
            createCoast();
            // Each patch rectangle gets forest.count forest attempts; an attempt whose fill fails
            // is rolled back, and its resources are cleared.
            foreach (Rectangle r in patches)
            {
                for (int i = 0; i < forest.count; i++)
                {
                    addFoodPatch(r); // add food patches (somewhere in the patches) - these are forests, wheat, meat, etc
                }
            }
            // This softening runs before any river exists; rivers get their own pass afterwards,
            // which never changes river tiles.
            softenCorners();
            Rectangle map = new Rectangle(0, 0, width, height);
            // Rivers may start anywhere on the map, not only inside patches; each walk that does
            // not reach water is rolled back, so fewer than river.count rivers can remain.
            for (int i = 0; i < river.count; i++)
            {
                addRiver(map);
            }
            softenRiverCorners();
            // Runs last among the terrain passes so that single-tile specks left by all earlier
            // passes are absorbed before the rectangles are merged.
            fillDots();
            // Created here because it is only needed for the rectangle merge below.
            filledTiles = new bool[width * height];
            // preparing to render map
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    Color thisColour = tiles[x + y * width];
                    // Only exact Color.Blue counts as sea here, so lake- and river-coloured tiles
                    // are merged into rectangles like land.
                    if (thisColour != Color.Blue) // if its not water
                    {
                        // Greedy merge: each non-sea tile tries a one-colour square of 40, 20, 10,
                        // 5, 3 and then 2 tiles starting at it, and falls back to a single tile.
                        // After a hit, x jumps to the last column of the square and the loop adds
                        // the final 1. For example, a 40 square at (3,4) covers x 3 to 42 and y 4
                        // to 43, and the scan continues at x 43.
                        if (createLargeRectangles(x, y, 40)) // create 40x40 rectangles
                            x += 39;
                        else if (createLargeRectangles(x, y, 20))
                            x += 19;
                        else if (createLargeRectangles(x, y, 10))
                            x += 9;
                        else if (createLargeRectangles(x, y, 5))
                            x += 4;
                        else if (createLargeRectangles(x, y, 3))
                            x += 2;
                        else if (createLargeRectangles(x, y, 2))
                            x++; // count 2 up (0 and 1)
                        else if (!filledTiles[x + y * width])
                        {
                            // The scan reaches each (x,y) only once and no square has claimed this
                            // tile, so Hashtable.Add cannot meet a duplicate key here; filledTiles
                            // stays false because only squares starting further right or lower
                            // could follow, and those cannot reach back over it.
                            displayTiles.Add(get1DIndex(x, y), new Rectangle(x, y, tileSize, tileSize));
                            displayTilesWidth[get1DIndex(x, y)] = tileSize;
                            boolDisplayTiles[x + y * width] = true;
                        }
                    }
                }
            }
            // Computed after the merge because it reflects the final terrain colours.
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    greenTiles[x + y * width] = tiles[x + y * width] == Color.Green;
                }
            }
            // generate 50% zoom tiles
            tilesView2 = new Color[(this.width * this.height) / 4]; // there are a quarter as many tiles for the 50% zoom
            // Each 2x2 block is averaged per channel. A Color.Green (0,128,0) tile beside three
            // Color.Yellow (255,255,0) tiles gives R 765/4 = 191, G 893/4 = 223 and B 0. Reading
            // x+1 and y+1 stays in range only when width and height are even.
            for (int y = 0; y < height; y += 2) // take a pixel every two
            {
                for (int x = 0; x < width; x += 2)
                {
                    // take the average of the four below (2x2) for each of r, g, b
                    int r = 0;
                    int g = 0;
                    int b = 0;
                    for (int y2 = 0; y2 <= 1; y2++)
                    {
                        for (int x2 = 0; x2 <= 1; x2++)
                        {
                            r += tiles[get1DIndex(x + x2, y + y2)].R;
                            g += tiles[get1DIndex(x + x2, y + y2)].G; 
                            b += tiles[get1DIndex(x + x2, y + y2)].B;
                        }
                    }
                    r /= 4;
                    g /= 4;
                    b /= 4;
                    // Evaluated as ((y/2)*width)/2, which for an even width equals
                    // (y/2)*(width/2), the row stride of the half-size grid.
                    tilesView2[(x / 2) + (y / 2) * width / 2] = Color.FromNonPremultiplied(r, g, b, 255);
                }
            }
            // Must run after the merge, because it collects its indices from boolDisplayTiles.
            setupView(); // setup view here
        }

        /// <summary>
        /// Samples 10 random green tiles over the static mapWidth x mapHeight area and keeps the
        /// one whose number of wood resources within startInfluenceSize is nearest woodTarget; a
        /// tie keeps the earlier sample. Counts of 70, 130 and 95 give differences of 30, 30 and 5,
        /// so the third sample wins. It reads MapManager.woodResource, so the result depends on the
        /// resources that exist when it is called.
        /// </summary>
        public Vector2 getRandomBalancedStartPos() // get a start pos for each player that is balanced - resource wise
        {
            Vector2 vect = new Vector2(0, 0);
            // Starting at 200, any count from 0 to 299 beats this value; if every sample has 300
            // or more wood in range, the method returns (0,0).
            int closestDiffSoFar = 200;
            for (int i = 0; i < 10; i++)
            {
                // pickTile returns its last try even when no green tile turned up in 100 tries, so
                // a candidate can be a tile of another colour.
                Vector2 tile = pickTile(Color.Green, new Rectangle(0, 0, mapWidth, mapHeight), 100); // pick a random start position
                int woodLocationsInRange = 0;
                foreach (Resource wres in MapManager.woodResource.resources.Values) // for every wood resource in the game (even non-visible)
                {
                    // Resource positions are divided by tileSize to put them in the tile units of
                    // the candidate; with tileSize 10, (250,130) becomes (25,13).
                    float dist = Vector2.Distance(tile, wres.position / tileSize);
                    if (dist < startInfluenceSize)
                    {
                        woodLocationsInRange++;
                    }
                }
                int diff = Math.Abs(woodLocationsInRange - woodTarget);
                if (diff < closestDiffSoFar)
                {
                    closestDiffSoFar = diff;
                    vect = tile;
                }
            }
            return vect; // return the balanced vector
        }

        /// <summary>
        /// Chooses three start tiles, marks a circle of influence around each, and then rebuilds
        /// the tinted colours and corner wedges. Player 1 gets a plain random green tile, while
        /// players 2 and 3 go through the wood-balanced picker.
        /// </summary>
        public void setupTeams()
        {
            player1Influence = pickTile(Color.Green, new Rectangle(0, 0, mapWidth, mapHeight), 100);
            player2Influence = getRandomBalancedStartPos();
            player3Influence = getRandomBalancedStartPos();
            // Every tile is compared with all three centres, and each later assignment overwrites
            // earlier ones, so where circles overlap Industry beats Nature and Nature beats
            // Nomads.
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    // The circle around player1Influence is marked Nomads, the one around
                    // player2Influence Nature, and the one around player3Influence Industry.
                    float dist = Vector2.Distance(player1Influence, new Vector2(x, y));
                    if (dist < startInfluenceSize)
                    {
                        influenceMap[x + y * width] = Influence.Nomads;
                    }
                    dist = Vector2.Distance(player2Influence, new Vector2(x, y));
                    if (dist < startInfluenceSize)
                    {
                        influenceMap[x + y * width] = Influence.Nature;
                    }
                    dist = Vector2.Distance(player3Influence, new Vector2(x, y));
                    if (dist < startInfluenceSize)
                    {
                        influenceMap[x + y * width] = Influence.Industry;
                    }
                }
            }
            // Both rebuilds must follow the influence change: the tinted colours read
            // influenceMap, and generateDiagonalTiles rebuilds diagonalsList from the current
            // tiles.
            generateInfluenceMapTiles();
            generateDiagonalTiles();
        }

        /// <summary>
        /// Computes the drawn colour of one tile. Tiles whose blue channel is under 240 are first
        /// desaturated by getGrayscaleVersion and, if they have an influence, mixed half and half
        /// with a player colour. Tiles with blue 240 or more, such as Color.Blue at 255, keep their
        /// raw colour and are never tinted. Both the Color and its packed int are stored so draw
        /// can compare runs as ints.
        /// </summary>
        public void setInfluenceForTile(int x, int y) // set the influence for the specific tile
        {
            Influence influence = influenceMap[x + y * width];
            Color colour = tiles[x + y * width];
            if (colour.B < 240)
            {
                colour = getGrayscaleVersion(colour);
            }
            influenceTiles[x + y * width] = colour;
            // Packing gives R + G*256 + B*65536; for example, Color.Yellow (255,255,0) packs to
            // 65535.
            intInfluenceTiles[x + y * width] = colour.R + colour.G * 256 + colour.B * 256 * 256;
            if (influence != Influence.Num)
            {
                // Lerp at 0.5 gives the midpoint: player1Colour (127,0,0) mixed with grey
                // (101,100,100) gives (114,50,50).
                if (colour.B < 240)
                {
                    if (influence == Influence.Industry)
                    {
                        colour = Color.Lerp(player1Colour, colour, 0.5f);
                    }
                    else if (influence == Influence.Nature)
                    {
                        colour = Color.Lerp(player2Colour, colour, 0.5f);
                    }
                    else if (influence == Influence.Nomads)
                    {
                        colour = Color.Lerp(player3Colour, colour, 0.5f);
                    }
                    intInfluenceTiles[x + y * width] = colour.R + colour.G * 256 + colour.B * 256 * 256;
                    influenceTiles[x + y * width] = colour;
                }
            }
        }
        /// <summary>
        /// Computes a tint without storing it. The input is returned unchanged for tiles with blue
        /// 240 or more or with no influence; otherwise its greyscale form is mixed half and half
        /// with pure Blue for Industry, Green for Nature or Red for Nomads.
        /// </summary>
        public Color getInfluenceColour(Color colour, int x, int y)
        {
            Color def = colour;
            if (colour.B < 240)
            {
                colour = getGrayscaleVersion(colour);
                if (influenceMap[x + y * width] == Influence.Industry)
                {
                    def = Color.Lerp(Color.Blue, colour, 0.5f);
                }
                else if (influenceMap[x + y * width] == Influence.Nature)
                {
                    def = Color.Lerp(Color.Green, colour, 0.5f);
                }
                else if (influenceMap[x + y * width] == Influence.Nomads)
                {
                    def = Color.Lerp(Color.Red, colour, 0.5f);
                }
            }
            return def;
        }

        /// <summary>
        /// Must run after any change to tiles or influenceMap and before drawing, because draw
        /// reads only influenceTiles and intInfluenceTiles; the constructor never calls it, so
        /// those stay unset until setupTeams does.
        /// </summary>
        public void generateInfluenceMapTiles() // generate the colour blends for each tile on each influence map.
        {
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    Color colour = tiles[x + y * width];
                    intTiles[x + y * width] = colour.R + colour.G * 256 + colour.B * 256 * 256;
                    setInfluenceForTile(x, y);
                }
            }
        }

        /// <summary>
        /// Weights 0.21, 0.71 and 0.08, truncated to an int: Color.Yellow (255,255,0) gives 53.55 +
        /// 181.05 = 234.6, so grey 234. Bias.colourLevel then moves the result back toward the
        /// input colour, with 0 keeping pure grey and 1 returning the input.
        /// </summary>
        public Color getGrayscaleVersion(Color colour)
        {
            int BWValue = (int)(colour.R * 0.21f + colour.G * 0.71f + colour.B * 0.08f);
            Color BWColour = Color.FromNonPremultiplied(BWValue, BWValue, BWValue, 255);
            return Color.Lerp(BWColour, colour, Bias.colourLevel);
        }

        /// <summary>
        /// Finds staircase corners, where a tile's horizontal neighbour and its vertical neighbour
        /// on the same side share a colour that differs from the tile's, and records a wedge of
        /// that neighbour colour for drawDiagonals. A wedge is recorded only when the neighbour's
        /// packed colour is smaller than the tile's. For example, Color.Green packs to 32768 and
        /// Color.Yellow to 65535, so at a green-yellow corner the yellow tile gets a green wedge.
        /// River colour counts as 0, so river tiles never receive wedges, while their neighbours
        /// get river wedges.
        /// </summary>
        public void generateDiagonalTiles()
        {
            // A new list is created, so each call discards the previous wedges.
            diagonalsList = new List<Diagonal>();
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int index = get1DIndex(x, y);
                    int thisColourInt = tiles[index].R + tiles[index].G * 256 + tiles[index].B * 256 * 256;
                    if (tiles[index] == river.colour)
                        thisColourInt = 0;

                    // The four blocks test the top-left, top-right, bottom-right and bottom-left
                    // corners in turn and name each wedge after the opposite direction, so a
                    // top-left corner gives BottomRight; tiles on the map edge skip the corners
                    // that would leave the map.
                    if (x > 0 && y > 0 && tiles[get1DIndex(x, y)] != tiles[get1DIndex(x - 1, y)] && tiles[get1DIndex(x - 1, y)] == tiles[get1DIndex(x, y - 1)]) // top left
                    {
                        int diagonalColourInt = tiles[get1DIndex(x - 1, y)].R + tiles[get1DIndex(x - 1, y)].G * 256 + tiles[get1DIndex(x - 1, y)].B * 256 * 256;
                        if(tiles[get1DIndex(x - 1, y)] == river.colour)
                            diagonalColourInt = 0;
                        if(diagonalColourInt < thisColourInt)
                            diagonalsList.Add(new Diagonal(x + y * width, tiles[get1DIndex(x - 1, y)], DiagonalDirection.BottomRight));
                    }

                    if (x < width - 1 && y > 0 && tiles[get1DIndex(x, y)] != tiles[get1DIndex(x + 1, y)] && tiles[get1DIndex(x + 1, y)] == tiles[get1DIndex(x, y - 1)]) // top right
                    {
                        int diagonalColourInt = tiles[get1DIndex(x + 1, y)].R + tiles[get1DIndex(x + 1, y)].G * 256 + tiles[get1DIndex(x + 1, y)].B * 256 * 256;
                        if (tiles[get1DIndex(x + 1, y)] == river.colour)
                            diagonalColourInt = 0;
                        if (diagonalColourInt < thisColourInt)
                            diagonalsList.Add(new Diagonal(x + y * width, tiles[get1DIndex(x + 1, y)], DiagonalDirection.BottomLeft));
                    }

                    if (x < width - 1 && y < height - 1 && tiles[get1DIndex(x, y)] != tiles[get1DIndex(x + 1, y)] && tiles[get1DIndex(x + 1, y)] == tiles[get1DIndex(x, y + 1)]) // bottom right
                    {
                        int diagonalColourInt = tiles[get1DIndex(x + 1, y)].R + tiles[get1DIndex(x + 1, y)].G * 256 + tiles[get1DIndex(x + 1, y)].B * 256 * 256;
                        if (tiles[get1DIndex(x + 1, y)] == river.colour)
                            diagonalColourInt = 0;
                        if (diagonalColourInt < thisColourInt)
                            diagonalsList.Add(new Diagonal(x + y * width, tiles[get1DIndex(x + 1, y)], DiagonalDirection.TopLeft));
                    }

                    if (x > 0 && y < height - 1 && tiles[get1DIndex(x, y)] != tiles[get1DIndex(x - 1, y)] && tiles[get1DIndex(x - 1, y)] == tiles[get1DIndex(x, y + 1)]) // bottom left
                    {
                        int diagonalColourInt = tiles[get1DIndex(x - 1, y)].R + tiles[get1DIndex(x - 1, y)].G * 256 + tiles[get1DIndex(x - 1, y)].B * 256 * 256;
                        if (tiles[get1DIndex(x - 1, y)] == river.colour)
                            diagonalColourInt = 0;
                        if (diagonalColourInt < thisColourInt)
                            diagonalsList.Add(new Diagonal(x + y * width, tiles[get1DIndex(x - 1, y)], DiagonalDirection.TopRight));
                    }
                }
            }
        }

        /// <summary>
        /// Turns the edge of the land into yellow coast in four scans, all done in place. The first
        /// makes each green tile with an orthogonal Color.Blue neighbour yellow and sometimes
        /// pushes the coast one tile further into the sea. The later scans fill water gaps that are
        /// pinched between coast tiles. Only exact Color.Green and Color.Blue are tested, so lakes
        /// and other colours get no coast.
        /// </summary>
        public void createCoast()
        {
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    // A value is drawn for every tile, even where nothing can change; only the
                    // value 2 out of 0 to 2 passes the test below, a 1 in 3 chance.
                    int coastChance = random.Next(3);
                    // Once any of these four checks turns the tile yellow, the remaining checks
                    // and the two-step checks no longer match, because they all require the tile
                    // to still be green.
                    if (x > 0 && x < width - 1 && y > 0 && y < height - 1 && tiles[get1DIndex(x, y)] == Color.Green && tiles[get1DIndex(x + 1, y)] == Color.Blue)
                        tiles[x + y * width] = Color.Yellow;
                    if (x > 0 && x < width - 1 && y > 0 && y < height - 1 && tiles[get1DIndex(x, y)] == Color.Green && tiles[get1DIndex(x - 1, y)] == Color.Blue)
                        tiles[x + y * width] = Color.Yellow;
                    if (x > 0 && x < width - 1 && y > 0 && y < height - 1 && tiles[get1DIndex(x, y)] == Color.Green && tiles[get1DIndex(x, y - 1)] == Color.Blue)
                        tiles[x + y * width] = Color.Yellow;
                    if (x > 0 && x < width - 1 && y > 0 && y < height - 1 && tiles[get1DIndex(x, y)] == Color.Green && tiles[get1DIndex(x, y + 1)] == Color.Blue)
                        tiles[x + y * width] = Color.Yellow;
                    // Only green tiles without an orthogonal Color.Blue neighbour reach a match
                    // here; sea two tiles away then turns yellow. For example, a green tile at
                    // (10,5) with land at (11,5) and sea at (12,5) turns (12,5) into coast,
                    // widening the beach.
                    if (coastChance >= 2)
                    {
                        if (x > 1 && x < width - 2 && y > 1 && y < height - 2 && tiles[get1DIndex(x, y)] == Color.Green && tiles[get1DIndex(x + 2, y)] == Color.Blue)
                            tiles[get1DIndex(x + 2, y)] = Color.Yellow;
                        if (x > 1 && x < width - 2 && y > 1 && y < height - 2 && tiles[get1DIndex(x, y)] == Color.Green && tiles[get1DIndex(x - 2, y)] == Color.Blue)
                            tiles[get1DIndex(x - 2, y)] = Color.Yellow;
                        if (x > 1 && x < width - 2 && y > 1 && y < height - 2 && tiles[get1DIndex(x, y)] == Color.Green && tiles[get1DIndex(x, y - 2)] == Color.Blue)
                            tiles[get1DIndex(x, y - 2)] = Color.Yellow;
                        if (x > 1 && x < width - 2 && y > 1 && y < height - 2 && tiles[get1DIndex(x, y)] == Color.Green && tiles[get1DIndex(x, y + 2)] == Color.Blue)
                            tiles[get1DIndex(x, y + 2)] = Color.Yellow;
                    }
                }
            }

            // fills water tiles that sit between two diagonally adjacent coast tiles
            for (int y = 0; y < height; y++)
            {
                // A sea tile with coast on both ends of either diagonal becomes coast. Because the
                // scan writes in place, a tile filled earlier in the scan can complete such a pair
                // for a tile reached later.
                for (int x = 0; x < width; x++)
                {
                    if (x > 0 && x < width - 1 && y > 0 && y < height - 1 && tiles[get1DIndex(x, y)] == Color.Blue && tiles[get1DIndex(x - 1, y - 1)] == Color.Yellow && tiles[get1DIndex(x + 1, y + 1)] == Color.Yellow)
                    {
                        tiles[get1DIndex(x, y)] = Color.Yellow;
                    }
                    if (x > 0 && x < width - 1 && y > 0 && y < height - 1 && tiles[get1DIndex(x, y)] == Color.Blue && tiles[get1DIndex(x - 1, y + 1)] == Color.Yellow && tiles[get1DIndex(x + 1, y - 1)] == Color.Yellow)
                    {
                        tiles[get1DIndex(x, y)] = Color.Yellow;
                    }
                    if (x > 0 && x < width - 1 && y > 0 && y < height - 1 && tiles[get1DIndex(x, y)] == Color.Blue && tiles[get1DIndex(x + 1, y - 1)] == Color.Yellow && tiles[get1DIndex(x - 1, y + 1)] == Color.Yellow)
                    {
                        tiles[get1DIndex(x, y)] = Color.Yellow;
                    }
                    if (x > 0 && x < width - 1 && y > 0 && y < height - 1 && tiles[get1DIndex(x, y)] == Color.Blue && tiles[get1DIndex(x + 1, y + 1)] == Color.Yellow && tiles[get1DIndex(x - 1, y - 1)] == Color.Yellow)
                    {
                        tiles[get1DIndex(x, y)] = Color.Yellow;
                    }
                }
            }
            // fills tiles that are surrounded by coast on all four sides
            for (int y = 0; y < height; y++)
            {
                // A sea or green tile with coast on all four orthogonal sides becomes coast,
                // removing one-tile holes and one-tile islands.
                for (int x = 0; x < width; x++)
                {
                    if (x > 0 && x < width - 1 && y > 0 && y < height - 1 && (tiles[get1DIndex(x, y)] == Color.Blue || tiles[get1DIndex(x, y)] == Color.Green) && (tiles[get1DIndex(x - 1, y)] == Color.Yellow && tiles[get1DIndex(x + 1, y)] == Color.Yellow && tiles[get1DIndex(x, y - 1)] == Color.Yellow) && tiles[get1DIndex(x, y + 1)] == Color.Yellow)
                    {
                        tiles[get1DIndex(x, y)] = Color.Yellow;
                    }
                }
            }
            // A sea tile with coast on three orthogonal sides becomes coast; the four checks leave
            // the left, right, bottom or top side open in turn, so one-tile notches in the
            // coastline close up.
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    if (x > 0 && x < width - 1 && y > 0 && y < height - 1 && tiles[get1DIndex(x, y)] == Color.Blue && tiles[get1DIndex(x + 1, y)] == Color.Yellow && tiles[get1DIndex(x, y - 1)] == Color.Yellow && tiles[get1DIndex(x, y + 1)] == Color.Yellow)
                    {
                        tiles[get1DIndex(x, y)] = Color.Yellow;
                    }
                    if (x > 0 && x < width - 1 && y > 0 && y < height - 1 && tiles[get1DIndex(x, y)] == Color.Blue && tiles[get1DIndex(x - 1, y)] == Color.Yellow && tiles[get1DIndex(x, y - 1)] == Color.Yellow && tiles[get1DIndex(x, y + 1)] == Color.Yellow)
                    {
                        tiles[get1DIndex(x, y)] = Color.Yellow;
                    }
                    if (x > 0 && x < width - 1 && y > 0 && y < height - 1 && tiles[get1DIndex(x, y)] == Color.Blue && tiles[get1DIndex(x - 1, y)] == Color.Yellow && tiles[get1DIndex(x + 1, y)] == Color.Yellow && tiles[get1DIndex(x, y + 1)] == Color.Yellow)
                    {
                        tiles[get1DIndex(x, y)] = Color.Yellow;
                    }
                    if (x > 0 && x < width - 1 && y > 0 && y < height - 1 && tiles[get1DIndex(x, y)] == Color.Blue && tiles[get1DIndex(x - 1, y)] == Color.Yellow && tiles[get1DIndex(x + 1, y)] == Color.Yellow && tiles[get1DIndex(x, y - 1)] == Color.Yellow)
                    {
                        tiles[get1DIndex(x, y)] = Color.Yellow;
                    }
                }
            }
        }
        /// <summary>
        /// Collects the origins of the display rectangles into indices, row by row. The
        /// camera-based start, end and margin are computed and clamped first, but are then replaced
        /// by the whole map, so the result does not depend on the camera; x runs from 0 to width-2
        /// and y from 0 to height-2.
        /// </summary>
        public void setupView()
        {
            var startX = 0f;
            var startY = 0f;
            if (Bias.camera.zoom < 1)
            {
                // Below zoom 1 the start snaps to steps of 2*tileSize/zoom pixels: tileSize 10 at
                // zoom 0.5 gives steps of 40, so a camera X of 95 becomes round(2.375) * 40 = 80.
                startX = (int)(Math.Round((Bias.camera.X / (tileSize / Bias.camera.zoom * 2))) * tileSize / Bias.camera.zoom * 2);
                startY = (int)(Math.Round((Bias.camera.Y / (tileSize / Bias.camera.zoom * 2))) * tileSize / Bias.camera.zoom * 2);
            }
            else
            {
                startX = Bias.camera.X;
                startY = Bias.camera.Y;
            }
            float endX = (int)(startX + Bias.graphicsWidth / Bias.camera.zoom);
            float endY = (int)(startY + Bias.graphicsHeight / Bias.camera.zoom);
            // Converts pixels to a tile index with a margin of 20 tiles: a startX of 80 gives 80 -
            // 200 = -120, which becomes -12 after the division and is clamped to 0 below. drawEndX
            // does not depend on the camera: width 500 gives (5000 + 200) / 10 = 520, which is
            // clamped to 499.
            int drawStartX = (int)(Math.Round(startX / tileSize) * tileSize) - tileSize * 20;
            int drawStartY = (int)(Math.Round(startY / tileSize) * tileSize) - tileSize * 20;
            int drawEndX = width * tileSize + tileSize * 20;
            int drawEndY = height * tileSize + tileSize * 20;
            drawStartX /= tileSize;
            drawStartY /= tileSize;
            drawEndX /= tileSize;
            drawEndY /= tileSize;

            if (drawStartX < 0)
            {
                drawStartX = 0;
            }
            if (drawEndX > width - 1)
            {
                drawEndX = width - 1;
            }
            if (drawStartY < 0)
            {
                drawStartY = 0;
            }
            if (drawEndY > height - 1)
            {
                drawEndY = height - 1;
            }

            // These four assignments overwrite the clamped camera values above.
            drawStartX = 0;
            drawStartY = 0;
            drawEndX = width - 1;
            drawEndY = height - 1;


            List<int> indicesToDraw = new List<int>();
            for (int y = drawStartY; y < drawEndY; y++)
            {
                for (int x = drawStartX; x < drawEndX; x++)
                {
                    int index = x + y * width;
                    if (boolDisplayTiles[index]) // has a tile in that index
                        indicesToDraw.Add(index);
                }
            }

            // Copied into an array in the same row order.
            indices = new int[indicesToDraw.Count];
            int i = 0;
            foreach (int k in indicesToDraw) // add all the values to the array
            {
                indices[i] = k;
                i++;
            }
        }

        /// <summary>
        /// Tries to claim a square of rectangleSize by rectangleSize tiles whose top-left is (x,y).
        /// It fails if any cell is off the map or already claimed, or if any cell differs in colour
        /// from (x,y). On success it marks every cell in filledTiles and adds one display entry,
        /// keyed by the top-left index, with a pixel size of tileSize*rectangleSize. A 2-tile
        /// square at (7,3) with tileSize 10 adds the key 7 + 3*width with Rectangle(7,3,20,20).
        /// </summary>
        public bool createLargeRectangles(int x, int y, int rectangleSize) // create rectangleSize x rectangleSize rectangles (if they can fit)
        {
            bool rectangleFits = true;
            for (int y2 = 0; y2 < rectangleSize; y2++)
            {
                for (int x2 = 0; x2 < rectangleSize; x2++)
                {
                    int currentX = (x + x2);
                    int currentY = (y + y2);
                    if (currentX < 0 || currentX >= width || currentY < 0 || currentY >= height) // out of bounds
                    {
                        rectangleFits = false;
                        return false;
                    }
                    else if (filledTiles[(x + x2) + (y + y2) * width])
                    {
                        rectangleFits = false;
                        return false;
                    }
                }
            }
            if(rectangleFits) // if the rectangle fits, check that all the squares in the rectangle are the same colour
            {
                bool fits = true;
                for (int y2 = 0; y2 < rectangleSize; y2++)
                {
                    for (int x2 = 0; x2 < rectangleSize; x2++)
                    {
                        int currentX = (x + x2);
                        int currentY = (y + y2);
                        if (currentX < 0 || currentX >= width || currentY < 0 || currentY >= height) // out of bounds
                        {
                            fits = false;
                            return false;
                        }
                        else if (tiles[(x + x2) + (y + y2) * width] != tiles[x + y * width]) // not the same colour
                        {
                            fits = false;
                            return false;
                        }
                    }
                }
                if(fits) // if they all are the same colour
                {
                    for (int y2 = 0; y2 < rectangleSize; y2++)
                    {
                        for (int x2 = 0; x2 < rectangleSize; x2++)
                        {
                            filledTiles[(x + x2) + (y + y2) * width] = true;
                        }
                    }
                    // Hashtable.Add throws on an existing key; (x,y) was unclaimed and the scan
                    // reaches it only once, so this index has not been used before.
                    displayTiles.Add(get1DIndex(x, y), new Rectangle(x, y, tileSize * rectangleSize, tileSize * rectangleSize));
                    displayTilesWidth[get1DIndex(x, y)] = tileSize * rectangleSize;
                    boolDisplayTiles[x + y * width] = true;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Row-major index with no bounds check, so callers must keep x in 0 to width-1 and y in 0
        /// to height-1; (12,3) with width 500 gives 1512.
        /// </summary>
        public int get1DIndex(int x, int y)
        {
            return x + y * width;
        }

        /// <summary>
        /// Truncates the whole sum rather than each coordinate, so (0, 3.5) with width 500 gives
        /// 1750 rather than the 1500 of row 3; pickTile results are whole numbers, which avoids
        /// this.
        /// </summary>
        public int get1DIndex(float x, float y)
        {
            return (int)(x + (y * width));
        }

        /// <summary>
        /// Grows one green land patch from (patchX,patchY) with the current floodFillLevel, after
        /// taking a full copy of tiles. On failure the copy is written back and rectangle is left
        /// empty. On success rectangle is the painted bounding box, with Width = largestX -
        /// smallestX, one less than the tile span, so columns 3 to 7 give Width 4. The bounds
        /// fields keep the attempt's values either way, and generateMap reads them.
        /// </summary>
        public bool addPatch(int patchX, int patchY, out Rectangle rectangle)
        {
            resetPatchSize();
            colour = Color.Green;
            // The fill spreads through whatever colour the start tile has, sea at first; if the
            // start tile is already green the fill returns true at once and paints nothing.
            floodStartColor = tiles[patchX + patchY * width];
            Color[] oldTiles = new Color[width*height];
            for(int y = 0; y < height; y++)
            {
                for(int x = 0; x < width; x++)
                {
                    oldTiles[x + y * width] = tiles[x + y * width];
                }
            }
            // This is false when the fill reaches the outer row or column or a tile of the desert
            // feature's colour; the tiles painted before that stay painted until they are restored
            // below.
            bool result = floodFillRandomDiagonal(patchX, patchY, 0);

            rectangle = new Rectangle(smallestX, smallestY, largestX-smallestX, largestY-smallestY);

            if (!result)
            {
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        tiles[x + y * width] = oldTiles[x + y * width];
                    }
                }
                rectangle = new Rectangle();
            }

            return result;
        }

        /// <summary>
        /// Makes patchCount land patches. Each iteration fills from a random tile, then again from
        /// the right and the left ends of that fill's bounding box at its middle row, and records
        /// the union of the bounds the three attempts produced as one patch rectangle.
        /// </summary>
        public void generateMap() // generate the patches-map
        {
            patches = new List<Rectangle>();
            
            List<Vector2> lastPatches = new List<Vector2>() { }; // these points are x and y pos
            for (int i = 0; i < patchCount; i++) // addPatch
            {
                int patchX = random.Next(width);
                int patchY = random.Next(height);
                floodFillLevel = random.Next(patchSizeRange) + patchSizeStart;
                Rectangle newPatch, newPatch1, newPatch2;
                bool foundPatch = addPatch(patchX, patchY, out newPatch);
                // If the first fill's box spans x 100 to 160 and y 40 to 80, then addX is 60, the
                // centre is (130,60), and the two later fills start at (160,60) and (100,60).
                int addX = Math.Abs(smallestX - largestX);
                int addY = Math.Abs(smallestY - largestY);
                int centerX = (smallestX+largestX)/2;
                int centerY = (smallestY + largestY) / 2;
                // The union is seeded from the first attempt's bounds whether or not that attempt
                // succeeded, because addPatch leaves the bounds of a rolled-back fill in place.
                int leftMost = smallestX;
                int topMost = smallestY;
                int rightMost = largestX;
                int bottomMost = largestY;
                Vector2 centerOfPatch1 = new Vector2(centerX + addX / 2, centerY);
                // When this start tile is already green, the fill returns true without touching
                // the bounds, so newPatch1 holds the reset values: with width 500 that is X 501
                // and Width -502, whose right edge X + Width is -1, so the Min and Max merge
                // leaves the union unchanged.
                foundPatch = addPatch((int)centerOfPatch1.X, (int)centerOfPatch1.Y, out newPatch1);
                if (foundPatch)
                {
                    leftMost = Math.Min(leftMost, newPatch1.X);
                    topMost = Math.Min(topMost, newPatch1.Y);
                    rightMost = Math.Max(rightMost, newPatch1.X + newPatch1.Width);
                    bottomMost = Math.Max(bottomMost, newPatch1.Y + newPatch1.Height);
                }

                Vector2 centerOfPatch2 = new Vector2(centerX - addX / 2, centerY);
                foundPatch = addPatch((int)centerOfPatch2.X, (int)centerOfPatch2.Y, out newPatch2);
                if (foundPatch)
                {
                    leftMost = Math.Min(leftMost, newPatch2.X);
                    topMost = Math.Min(topMost, newPatch2.Y);
                    rightMost = Math.Max(rightMost, newPatch2.X + newPatch2.Width);
                    bottomMost = Math.Max(bottomMost, newPatch2.Y + newPatch2.Height);
                }
                // If all four still hold their reset values, none of the attempts painted
                // anything, and no rectangle is recorded.
                if (!(leftMost == width + 1 && topMost == height + 1 && rightMost == -1 && bottomMost == -1))
                {
                    Rectangle patch = new Rectangle(leftMost, topMost, rightMost - leftMost, bottomMost - topMost);
                    patches.Add(patch);
                }
            }
        }

        /// <summary>
        /// For each patch rectangle, makes quarry.count quarry attempts and then lake.count lake
        /// attempts, each starting from a random green tile inside the rectangle.
        /// </summary>
        public void generateMapFeatures()
        {
            foreach (Rectangle r in patches)
            {
                for (int i = 0; i < Map.quarry.count; i++)
                {
                    addQuarry(r);
                }
                for (int i = 0; i < Map.lake.count; i++)
                {
                    addLake(r);
                }
            }
        }

        /// <summary>
        /// Looks for small sea shapes using 5x5 and then 3x3 templates, where '#' must be
        /// Color.Green and 'B' must be Color.Blue, and paints each matched block entirely green.
        /// Matching works on the tiles as they change, so once a block is repainted no later
        /// template can match the same centre. checkPatch rejects any block that would leave the
        /// map, which keeps the painting loops in range.
        /// </summary>
        public void cleanUpMap(Color backColour, Color foreColour)
        {
            List<string[]> patches5by5 = new List<string[]>();
            patches5by5.Add(new string[5] { "#####", "##B##", "#BBB#", "##B##", "#####" });
            patches5by5.Add(new string[5] { "#####", "##B##", "#BBB#", "#####", "#####" });
            patches5by5.Add(new string[5] { "#####", "##BB#","#BB##", "#####", "#####" });
            patches5by5.Add(new string[5] { "#####", "#BB##", "##BB#", "#####", "#####" });
            patches5by5.Add(new string[5] { "#####", "##B##", "#BB##", "##B##", "#####" });
            patches5by5.Add(new string[5] { "#####", "#B###", "#BB##", "##B##", "#####" });
            patches5by5.Add(new string[5] { "#####", "#B###", "##BB#", "#####", "#####" });
            patches5by5.Add(new string[5] { "#####", "##BB#", "#B###", "#####", "#####" });
            patches5by5.Add(new string[5] { "#####", "#####", "#BBB#", "#####", "#####" });
            patches5by5.Add(new string[5] { "#####", "#####", "#BBBB", "#####", "#####" });
            patches5by5.Add(new string[5] { "#####", "#B###", "#B###", "##BB#", "#####" });
            patches5by5.Add(new string[5] { "#####", "##B##", "#BB##", "#####", "#####" });
            patches5by5.Add(new string[5] { "#####", "##B##", "#BB##", "#B###", "#####" });
            for (int y = 0; y < mapWidth; y++)
            {
                for (int x = 0; x < mapWidth; x++)
                {
                    foreach (string[] patch in patches5by5)
                    {
                        if (checkPatch5by5(patch, x, y, Color.Green, Color.Blue))
                        {
                            for (int i = y - 2; i <= y + 2; i++)
                            {
                                for (int j = x - 2; j <= x + 2; j++)
                                {
                                    tiles[get1DIndex(j, i)] = Color.Green;
                                }
                            }
                        }
                    }
                }
            }

            List<string[]> patches3by3 = new List<string[]>();
            patches3by3.Add(new string[3] { "#B#", "#B#", "###" });
            patches3by3.Add(new string[3] { "###", "#BB", "###" });
            patches3by3.Add(new string[3] { "###", "BB#", "###" });
            patches3by3.Add(new string[3] { "B##", "#B#", "###" });
            patches3by3.Add(new string[3] { "#B#", "#B#", "B##" });
            patches3by3.Add(new string[3] { "##B", "#B#", "###" });
            for (int y = 0; y < mapWidth; y++)
            {
                for (int x = 0; x < mapWidth; x++)
                {
                    foreach (string[] patch in patches3by3)
                    {
                        if (checkPatch3by3(patch, x, y, Color.Green, Color.Blue))
                        {
                            for (int i = y - 1; i <= y + 1; i++)
                            {
                                for (int j = x - 1; j <= x + 1; j++)
                                {
                                    tiles[get1DIndex(j, i)] = Color.Green;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Call this before any fill whose bounds will be read: addPatch, addFoodPatch,
        /// addMountain, addDeserts and addRiver call it, while addLake and addQuarry do not, so
        /// their fills widen the previous bounds.
        /// </summary>
        public void resetPatchSize()
        {
            smallestX = width+1;
            smallestY = height+1;
            largestX = -1;
            largestY = -1;
        }

        /// <summary>
        /// The shorter overloads use no resource and no neighbour check.
        /// </summary>
        public bool floodFillRandomDiagonal(int x, int y, int level)
        {
            return floodFillRandomDiagonal(x, y, level, ResourceType.None, false);
        }
        public bool floodFillRandomDiagonal(int x, int y, int level, ResourceType resourceType)
        {
            return floodFillRandomDiagonal(x, y, level, resourceType, false);
        }
        /// <summary>
        /// Randomised depth-first fill: paints (x,y) with colour, then visits the eight neighbours
        /// in random order and recurses into each neighbour that still has floodStartColor, one
        /// level deeper. It fails when a step reaches the outer row or column, a tile of the desert
        /// feature's colour or, with checkForNeighbours, a tile with Color.Blue among its eight
        /// neighbours. A failure returns false up through every level at once, and the tiles
        /// already painted stay painted.
        /// </summary>
        public bool floodFillRandomDiagonal(int x, int y, int level, ResourceType resourceType, bool checkForNeighbours)
        {
            if (x <= 0 || x >= width - 1)
                return false;
            if (y <= 0 || y >= height - 1)
                return false;
            // This runs before the desert and neighbour checks, so a start tile that already has
            // the fill colour counts as success, with nothing painted and the bounds untouched.
            if (tiles[get1DIndex(x, y)] == colour)
                return true;
            if (tiles[get1DIndex(x, y)] == desert.colour)
                return false;
            // addLake turns this on, so any Color.Blue among the eight neighbours of a painted
            // tile fails the whole lake and keeps lakes apart from the sea.
            if(checkForNeighbours)
            {
                for(int i = -1; i <= 1; i++)
                {
                    for (int j = -1; j <= 1; j++)
                    {
                        if (j != 0 || i != 0)
                        {
                            if (j + x >= 0 && j + x < width && i + y >= 0 && i + y < height)
                            {
                                if (tiles[get1DIndex(j + x, i + y)] == Color.Blue)
                                {
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
            // The bounds are widened only after all failure checks have passed, so a tile that
            // fails the fill never extends the box.
            if(x < smallestX)
            {
                smallestX = x;
            }
            if(y < smallestY)
            {
                smallestY = y;
            }
            if(x > largestX)
            {
                largestX = x;
            }
            if(y > largestY)
            {
                largestY = y;
            }
            // A resource is recorded only for painted tiles; addFoodPatch clears these again for
            // the tiles it rolls back.
            if (resourceType != ResourceType.None) // if it is a resource, pass to resource map
            {
                resourceTypes[get1DIndex(x,y)] = resourceType;
            }
            tiles[get1DIndex(x, y)] = colour;

            ++drawCounter;
            // The level starts at 0 and rises by one per step, and recursion depth equals the
            // level. With floodFillLevel 10, tiles up to level 11 are painted, and tiles at level
            // 11 do not spread further.
            if (level > floodFillLevel)
            {
                return true;
            }
            // Drawing an entry from the remaining list and removing it builds a random order of
            // the eight directions, so each call tries every neighbour once, in a fresh order.
            List<int> visitOrder = new List<int>();
            visitOrder.Add(0);
            visitOrder.Add(1);
            visitOrder.Add(2);
            visitOrder.Add(3);
            visitOrder.Add(4);
            visitOrder.Add(5);
            visitOrder.Add(6);
            visitOrder.Add(7);
            for (int i = 0; i <= 7; i++)
            {
                int randomNext = random.Next(visitOrder.Count);
                int number = visitOrder[randomNext];
                visitOrder.RemoveAt(randomNext);
                // A neighbour that does not have floodStartColor, or that lies off the map, is
                // skipped; only a failing recursive call ends the loop early.
                bool success = true;

                if (number == 0 && x > 0 && y > 0 && tiles[get1DIndex(x - 1, y - 1)] == floodStartColor) // top left
                {
                    success = floodFillRandomDiagonal(x - 1, y - 1, level + 1, resourceType, checkForNeighbours);
                    if (!success)
                        return false;
                }
                else if (number == 1 && x < width - 1 && y > 0 && tiles[get1DIndex(x + 1, y - 1)] == floodStartColor) // top right
                {
                    success = floodFillRandomDiagonal(x + 1, y - 1, level + 1, resourceType, checkForNeighbours);
                    if (!success)
                        return false;
                }
                else if (number == 2 && x > 0 && y < height - 1 && tiles[get1DIndex(x - 1, y + 1)] == floodStartColor) // bottom left
                {
                    success = floodFillRandomDiagonal(x - 1, y + 1, level + 1, resourceType, checkForNeighbours);
                    if (!success)
                        return false;
                }
                else if (number == 3 && x < width - 1 && y < height - 1 && tiles[get1DIndex(x + 1, y + 1)] == floodStartColor) // bottom right
                {
                    success = floodFillRandomDiagonal(x + 1, y + 1, level + 1, resourceType, checkForNeighbours);
                    if (!success)
                        return false;
                }
                else if (number == 4 && y > 0 && tiles[get1DIndex(x, y - 1)] == floodStartColor) // top
                {
                    success = floodFillRandomDiagonal(x, y - 1, level + 1, resourceType, checkForNeighbours);
                    if (!success)
                        return false;
                }
                else if (number == 5 && y < height - 1 && tiles[get1DIndex(x, y + 1)] == floodStartColor) // bottom
                {
                    success = floodFillRandomDiagonal(x, y + 1, level + 1, resourceType, checkForNeighbours);
                    if (!success)
                        return false;
                }
                else if (number == 6 && x > 0 && tiles[get1DIndex(x - 1, y)] == floodStartColor) // left
                {
                    success = floodFillRandomDiagonal(x - 1, y, level + 1, resourceType, checkForNeighbours);
                    if (!success)
                        return false;
                }
                else if (number == 7 && x < width - 1 && tiles[get1DIndex(x + 1, y)] == floodStartColor) // right
                {
                    success = floodFillRandomDiagonal(x + 1, y, level + 1, resourceType, checkForNeighbours);
                    if (!success)
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// When the last fill painted something, and with a desertChance-in-100 chance, fills
        /// yellow from a green tile in the most recently added patch rectangle. It reads
        /// patches[patches.Count - 1], so at least one patch must exist. The fill result is not
        /// checked and no copy is taken, so tiles painted before a failure stay yellow.
        /// </summary>
        public void addDeserts()
        {
            int chance = random.Next(100);
            if (largestX != -1 && smallestX != width + 1 && largestY != -1 && smallestY != height + 1 && chance < desertChance) // if the patch isnt empty and the chance
            {
                Vector2 tile = pickTile(Color.Green, patches[patches.Count - 1], desertChance);
                if (tiles[get1DIndex(tile.X, tile.Y)] == Color.Green) // if already a terrain tile (not water, desert, etc)
                {
                    colour = Color.Yellow;
                    resetPatchSize();
                    floodStartColor = tiles[get1DIndex(tile.X, tile.Y)];
                    floodFillLevel = random.Next(desert.range) + desert.start;
                    floodFillRandomDiagonal((int)tile.X, (int)tile.Y, 0); // x, y and cur level (0 for start)
                }
            }
        }

        /// <summary>
        /// Starts from a random green tile in the rectangle (up to 50 tries) and fills lake colour
        /// with the neighbour check on, after copying tiles; a lake that would come next to
        /// Color.Blue is rolled back completely.
        /// </summary>
        public void addLake(Rectangle rectangle)
        {
            Vector2 tile = pickTile(Color.Green, rectangle, 50);
            // pickTile returns its last try even after 50 misses, so the colour is checked again
            // before filling.
            if (tiles[get1DIndex(tile.X, tile.Y)] == Color.Green)
            {
                Color[] oldTiles = new Color[width * height];
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        oldTiles[x + y * width] = tiles[x + y * width];
                    }
                }
                colour = lake.colour;
                floodStartColor = tiles[get1DIndex(tile.X, tile.Y)];
                floodFillLevel = random.Next(lake.range) + lake.start;
                bool result = floodFillRandomDiagonal((int)tile.X, (int)tile.Y, 0, ResourceType.None, true);
                if (!result)
                {
                    for (int y = 0; y < height; y++)
                    {
                        for (int x = 0; x < width; x++)
                        {
                            tiles[x + y * width] = oldTiles[x + y * width];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Grows one forest carrying the Wood resource from a random green tile in the rectangle. A
        /// fill that succeeds records a ResourcePatch covering the fill's bounds in pixels. A fill
        /// that fails restores tiles from the copy and clears resourceTypes on every tile whose
        /// colour had changed.
        /// </summary>
        public void addFoodPatch(Rectangle rectangle)
        {
            resetPatchSize();
            int foodTypeIndex = random.Next(ResourceManager.resourceTypeCount); // food type = forest, meat, etc
            ResourceType resourceType = ResourceType.Wood;
            Vector2 tile = pickTile(Color.Green, rectangle, 50);
            if (tiles[get1DIndex(tile.X, tile.Y)] == Color.Green)
            {
                Color[] oldTiles = new Color[width * height];
                for(int y = 0; y < height; y++)
                {
                    for(int x = 0; x < width; x++)
                    {
                        oldTiles[x + y * width] = tiles[x + y * width];
                    }
                }
                colour = forest.colour;
                floodStartColor = tiles[get1DIndex(tile.X, tile.Y)];
                floodFillLevel = random.Next(forest.range) + forest.start;
                bool result = floodFillRandomDiagonal((int)tile.X, (int)tile.Y, 0, resourceType, false); // pass the resource here to add to the resource map
                if (result) // successfully a resource filled patch
                {
                    // Bounds of x 10 to 14 and y 20 to 23 with tileSize 10 give
                    // Rectangle(100,200,40,30), because the width and height come from largestX -
                    // smallestX and largestY - smallestY.
                    Rectangle food = new Rectangle(smallestX * tileSize, smallestY * tileSize, (largestX - smallestX) * tileSize, (largestY - smallestY) * tileSize); // get rectangle from the set
                    ResourcePatch rp = new ResourcePatch(food, resourceType);
                    resourcePatches.Add(rp); //to draw resource patches
                }
                else
                {
                    for(int y = 0; y < height; y++)
                    {
                        for(int x = 0; x < width; x++)
                        {
                            // This comparison has to happen before the restore on the next line,
                            // while tiles still hold the failed fill.
                            if (tiles[x + y * width] != oldTiles[x + y * width])
                                resourceTypes[x + y * width] = ResourceType.None;
                            tiles[x + y * width] = oldTiles[x + y * width]; // reset the results of the failed resource patch
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Looks for green only in the top-left quarter of the rectangle, then fills brown to the
        /// fixed depth mountain.start with no random extra; no copy is taken, so nothing is
        /// restored if the fill fails.
        /// </summary>
        public void addMountain(Rectangle rectangle)
        {
            resetPatchSize();
            Rectangle upperLeftThisTile = new Rectangle(rectangle.X, rectangle.Y, rectangle.Width / 2, rectangle.Height / 2);
            Vector2 tile = pickTile(Color.Green, upperLeftThisTile, 50);
            if (tiles[get1DIndex(tile.X, tile.Y)] == Color.Green)
            {
                colour = brown;
                floodStartColor = tiles[get1DIndex(tile.X, tile.Y)];
                floodFillLevel = mountain.start;
                floodFillRandomDiagonal((int)tile.X, (int)tile.Y, 0); // x, y and cur level (0 for start)
            }
        }

        /// <summary>
        /// Fills quarry colour from a random green tile in the rectangle; the fill result is
        /// ignored, and the bounds are not reset first.
        /// </summary>
        public void addQuarry(Rectangle rectangle)
        {
            Vector2 tile = pickTile(Color.Green, rectangle, 50);
            if (tiles[get1DIndex(tile.X, tile.Y)] == Color.Green)
            {
                colour = Map.quarry.colour;
                floodStartColor = tiles[get1DIndex(tile.X, tile.Y)];
                floodFillLevel = random.Next(Map.quarry.range) + Map.quarry.start;
                floodFillRandomDiagonal((int)tile.X, (int)tile.Y, 0); // x, y and cur level (0 for start)
            }
        }

        /// <summary>
        /// Paints a river by random walk from a start tile that is neither Color.Blue nor lake
        /// colour. The walk stops when it comes next to Color.Blue, steps onto sea or lake, or uses
        /// up river.range steps. Only a walk that reached water is kept; otherwise tiles are
        /// restored from the copy and false is returned. If the chosen start is Color.Blue, nothing
        /// is drawn and true is returned.
        /// </summary>
        public bool addRiver(Rectangle rectangle)
        {
            resetPatchSize();
            bool reachedAnEdge = false;
            bool result = true;
            List<Color> coloursNotAllowed = new List<Color>();
            coloursNotAllowed.Add(Color.Blue);
            coloursNotAllowed.Add(lake.colour);
            // Searches the given rectangle, which the constructor passes as the whole map, for up
            // to 50 tries.
            Vector2 riverStart = pickTileNotOfColor(coloursNotAllowed, rectangle, 50, out reachedAnEdge);

            LineResult endResult = LineResult.Completed;
            if (tiles[get1DIndex(riverStart.X, riverStart.Y)] != Color.Blue)
            {
                Color[] oldTiles = new Color[width * height];
                for(int y = 0; y < height; y++)
                {
                    for(int x = 0; x < width; x++)
                    {
                        oldTiles[x + y * width] = tiles[x + y * width];
                    }
                }
                int riverX = (int)riverStart.X;
                int riverY = (int)riverStart.Y;
                int lastX = -1;
                int lastY = -1;
                int randomDir = random.Next(4); // from 0 (facing up) going 90 degrees clockwise.
                int previousDirection = 0;
                int currentDirection = 0;
                int stepsSoFar = 0;
                while (riverX > 0 && riverY > 0 && riverX < width - 1 && riverY < height - 1 && tiles[get1DIndex(riverX, riverY)] != Color.Blue)
                {
                    lastX = riverX;
                    lastY = riverY;
                    // About half of the steps draw a new turn: 0 keeps going straight, 1 turns
                    // left and 2 turns right.
                    float random100chanceToChangeDir = (float)(random.NextDouble() * 100);
                    if (random100chanceToChangeDir < 50)
                    {
                        previousDirection = currentDirection;
                        currentDirection = random.Next(3);
                        // Two turns the same way on consecutive draws would add up to 180 degrees,
                        // so a repeated turn becomes straight. Facing up (0), a left turn gives
                        // (0+4-1)%4 = 3, and a second left is replaced by straight, so the
                        // direction stays 3.
                        if (currentDirection != 0 && previousDirection == currentDirection)
                            currentDirection = 0; // reduce the amount of poor random drawings
                        if (currentDirection == 1)
                            randomDir = ((randomDir + 4 - 1) % 4);
                        else if (currentDirection == 2)
                            randomDir = (randomDir + 1) % 4;
                    }

                    if (randomDir == 0)
                        riverY--;
                    else if (randomDir == 1)
                        riverX++;
                    else if (randomDir == 2)
                        riverY++;
                    else if (randomDir == 3)
                        riverX--;

                    bool success = true;
                    // Rejects the step when a river tile lies in the 3x3 block around the new cell
                    // at a spot that shares neither a row nor a column with the previous cell;
                    // moving up from (5,5) to (5,4) checks only (4,3), (6,3), (4,4) and (6,4). The
                    // same scan sets ReachedWater when an orthogonal neighbour is Color.Blue, even
                    // if the step is rejected, and break leaves only the inner loop, so later rows
                    // are still scanned.
                    for (int y = -1; y <= 1; y++)
                    {
                        for (int x = -1; x <= 1; x++)
                        {
                            if (riverX + x >= 0 && riverX + x < width && riverY + y >= 0 && riverY + y < height)
                            {
                                if (x == 0 && y == 0)
                                    continue;
                                if (tiles[get1DIndex(riverX + x, riverY + y)] == river.colour && (lastX != riverX + x && lastY != riverY + y))
                                {
                                    success = false;
                                    break;
                                }
                                if ((x == 0 && y != 0 || x != 0 && y == 0) && tiles[get1DIndex(riverX + x, riverY + y)] == Color.Blue)
                                {
                                    endResult = LineResult.ReachedWater;
                                }
                                
                            }
                        }
                    }

                    if (success)
                    {
                        // Stepping straight onto sea or a lake also counts as reaching water, and
                        // that tile is painted river colour as well.
                        if (tiles[get1DIndex(riverX, riverY)] == Color.Blue || tiles[get1DIndex(riverX, riverY)] == lake.colour)
                            endResult = LineResult.ReachedWater;
                        tiles[get1DIndex(riverX, riverY)] = river.colour;
                    }
                    else
                    {
                        // A rejected step stays on the last painted cell but still counts toward
                        // river.range.
                        riverX = lastX; // go back
                        riverY = lastY;
                    }
                        

                    stepsSoFar++;
                    // After river.range + 1 steps the walk ends; if it has not reached water by
                    // then, everything it painted is rolled back below.
                    if (endResult == LineResult.ReachedWater || stepsSoFar > river.range)
                        break;
                }
                    
                
                if (endResult != LineResult.ReachedWater) // failed because it didnt make it to the ocean
                {
                    result = false;
                    for (int y = 0; y < height; y++)
                    {
                        for (int x = 0; x < width; x++)
                        {
                            tiles[x + y * width] = oldTiles[x + y * width];
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Draws random tiles inside rect until one has exactly color or chances misses have
        /// happened, and returns the last tile drawn either way, so callers must check its colour.
        /// Width and height must not be negative, since Random.Next rejects a negative bound; a
        /// zero size always gives rect.X or rect.Y. The result is not clamped to the map.
        /// </summary>
        public Vector2 pickTile(Color color, Rectangle rect, int chances)
        {
            bool foundTile = false;
            int chancesSoFar = 0;
            int x = 0;
            int y = 0;
            while (!foundTile && chancesSoFar < chances) // find a tile of the given colour
            {
                x = random.Next(rect.Width) + rect.X;
                y = random.Next(rect.Height) + rect.Y;
                if (tiles[get1DIndex(x, y)] == color)
                {
                    foundTile = true;
                }
                else
                    chancesSoFar++;
            }
            return new Vector2(x, y);
        }

        /// <summary>
        /// Works like pickTile, but accepts a tile that matches none of colours, uses the absolute
        /// width and height, and clamps the result onto the map. foundTile reports whether such a
        /// tile turned up before chances misses; when it did not, the last clamped try is still
        /// returned.
        /// </summary>
        public Vector2 pickTileNotOfColor(List<Color> colours, Rectangle rect, int chances, out bool foundTile)
        {
            foundTile = false;
            int chancesSoFar = 0;
            int x = 0;
            int y = 0;
            while (!foundTile && chancesSoFar < chances) // find a tile that is none of the given colours
            {
                x = random.Next(Math.Abs(rect.Width)) + rect.Left;
                y = random.Next(Math.Abs(rect.Height)) + rect.Top;
                
                if (x < 0)
                    x = 0;
                if (y < 0)
                    y = 0;
                if (x > width -1)
                    x = width -1;
                if (y > height -1)
                    y = height -1;

                foundTile = true;
                for (int i = 0; i < colours.Count; i++)
                {
                    if (tiles[get1DIndex(x, y)] == colours[i])
                    {
                        foundTile = false;
                    }
                }
                if (!foundTile)
                    chancesSoFar++;
            }
            return new Vector2(x, y);
        }

        /// <summary>
        /// Paints length tiles rightwards from (xStart,yStart), skipping cells off the map rather
        /// than stopping; the result is always Completed.
        /// </summary>
        public LineResult drawHorizontalLine(int xStart, int yStart, int length, Color color)
        {

            if (yStart >= 0 && yStart < height)
            {
                for (int i = xStart; i < xStart + length; i++)
                {
                    if (i >= 0 && i < width)
                    {
                        tiles[get1DIndex(i, yStart)] = color;
                    }
                }
            }
            return LineResult.Completed;
        }

        /// <summary>
        /// Vertical counterpart of drawHorizontalLine, painting downwards from yStart.
        /// </summary>
        public LineResult drawVerticalLine(int xStart, int yStart, int length, Color color)
        {
            if (xStart >= 0 && xStart < width)
            {
                for (int i = yStart; i < yStart + length; i++)
                {
                    if (i >= 0 && i < height)
                    {
                        tiles[get1DIndex(xStart, i)] = color;
                    }
                }
            }
            return LineResult.Completed;
        }

        /// <summary>
        /// Collects, without painting, the cells a horizontal line would cover into points. It
        /// stops with ReachedWater at the first Color.Blue cell, and with Failed at a cell that
        /// already has color, is already in points, or is next to a cell of color. lengthDrawn
        /// counts the points added before stopping, and those points stay in the list. Cells off
        /// the map in x are skipped.
        /// </summary>
        public LineResult drawHorizontalLineIntoArray(int xStart, int yStart, int length, Color color, ref List<Point> points, out int lengthDrawn)
        {
            lengthDrawn = 0;
            for (int i = xStart; i < xStart + length; i++)
            {

                if (i >= 0 && i < width)
                {
                    Point p = new Point(i, yStart);
                    if (tiles[get1DIndex(i, yStart)] == Color.Blue)
                        return LineResult.ReachedWater; // the line dead ends into a lake or sea, not a point the river should cross

                    if (tiles[get1DIndex(i, yStart)] == color || points.Contains(p))
                    {
                        return LineResult.Failed;
                    }

                    if (isAdjacentOfColor(i, yStart, color))
                    {
                        return LineResult.Failed;
                    }

                    points.Add(p);
                    lengthDrawn++;
                }
            }
            return LineResult.Completed;
        }

        /// <summary>
        /// Vertical counterpart of drawHorizontalLineIntoArray, stepping down from yStart with the
        /// same stop rules and the same meaning for lengthDrawn.
        /// </summary>
        public LineResult drawVerticalLineIntoArray(int xStart, int yStart, int length, Color color, ref List<Point> points, out int lengthDrawn)
        {
            lengthDrawn = 0;
            for (int i = yStart; i < yStart + length; i++)
            {
                if (i >= 0 && i < height)
                {
                    Point p = new Point(xStart, i);
                    if (tiles[get1DIndex(xStart, i)] == Color.Blue)
                    return LineResult.ReachedWater; // the line dead ends into a lake or sea, not a point the river should cross
                    
                    if (tiles[get1DIndex(xStart, i)] == color || points.Contains(p))
                    {
                        return LineResult.Failed;
                    }

                    if (isAdjacentOfColor(xStart, i, color))
                    {
                        return LineResult.Failed;
                    }

                    points.Add(p);
                    lengthDrawn++;
                }
            }
            return LineResult.Completed;
        }

        /// <summary>
        /// Replaces any inner tile whose eight neighbours all share one colour, different from its
        /// own, with that colour, which removes one-tile specks. The scan writes in place, so a
        /// tile changed here counts as a neighbour for later tiles; the outer row and column are
        /// never changed.
        /// </summary>
        public void fillDots()
        {
            for (int y = 1; y < height - 1; y++)
            {
                for (int x = 1; x < width - 1; x++)
                {
                    // The top-left neighbour is the reference colour; break leaves only the inner
                    // loop, but once a mismatch is found the flag is already false for this tile.
                    Color surroundingTiles = tiles[get1DIndex(x - 1, y - 1)];
                    Color thisTile = tiles[get1DIndex(x, y)];
                    bool different = true;
                    for (int j = y - 1; j <= y + 1; j++)
                    {
                        for (int i = x - 1; i <= x + 1; i++)
                        {
                            if (!(i == x && j == y))
                            {
                                if (tiles[get1DIndex(i, j)] != surroundingTiles)
                                {
                                    different = false;
                                    break;
                                }
                            }
                        }
                    }

                    if (different && thisTile != surroundingTiles)
                    {
                        tiles[get1DIndex(x, y)] = surroundingTiles;
                    }
                }
            }
        }

        /// <summary>
        /// True when any of the eight neighbours has color; a tile on the outer row or column
        /// always gives false, because its neighbours are not checked.
        /// </summary>
        private bool isAdjacentOfColor(int x, int y, Color color)
        {
            if (x > 0 && x < width - 1 && y > 0 && y < height - 1)
            {
                if (tiles[get1DIndex(x - 1, y - 1)] == color ||
                tiles[get1DIndex(x, y - 1)] == color ||
                tiles[get1DIndex(x + 1, y - 1)] == color ||
                tiles[get1DIndex(x - 1, y)] == color ||
                tiles[get1DIndex(x + 1, y)] == color ||
                tiles[get1DIndex(x - 1, y + 1)] == color ||
                tiles[get1DIndex(x, y + 1)] == color ||
                tiles[get1DIndex(x + 1, y + 1)] == color)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The same eight-neighbour test against points; each Contains walks the list, so the cost
        /// grows with the number of points. Border tiles always give false.
        /// </summary>
        private bool isAdjacentInArray(int x, int y, List<Point> points)
        {
            if (x > 0 && x < width - 1 && y > 0 && y < height - 1)
            {
                if (points.Contains(new Point(x - 1, y - 1)) ||
                points.Contains(new Point(x, y - 1)) ||
                points.Contains(new Point(x + 1, y - 1)) ||
                points.Contains(new Point(x - 1, y)) ||
                points.Contains(new Point(x + 1, y)) ||
                points.Contains(new Point(x - 1, y + 1)) ||
                points.Contains(new Point(x, y + 1)) ||
                points.Contains(new Point(x + 1, y + 1)))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Applies the same four corner rules as softenCorners, but never changes a river tile;
        /// other tiles can still take on the river colour when it surrounds them in one of the
        /// corner shapes.
        /// </summary>
        private void softenRiverCorners()
        {
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    if (x > 0 && x < width-1 && y > 0 && y < height-1)
                    {
                        Color thisColour = tiles[get1DIndex(x, y)];
                        Color topLeft = tiles[get1DIndex(x - 1, y - 1)];
                        // topTowardsRight reads the same cell as topLeft, and bottomTowardsRight
                        // reads the same cell as bottomLeft.
                        Color topTowardsRight = tiles[get1DIndex(x - 1, y - 1)];
                        Color bottomLeft = tiles[get1DIndex(x + 1, y - 1)];
                        Color bottomTowardsRight = tiles[get1DIndex(x + 1, y - 1)];
                        if (thisColour == river.colour)
                            continue;

                        if (tiles[get1DIndex(x - 1, y - 1)] == topLeft &&
                            tiles[get1DIndex(x, y - 1)] == topLeft &&
                            tiles[get1DIndex(x + 1, y - 1)] == topLeft &&
                            tiles[get1DIndex(x - 1, y)] == topLeft &&
                            tiles[get1DIndex(x + 1, y)] == thisColour &&
                            tiles[get1DIndex(x - 1, y + 1)] == topLeft &&
                            tiles[get1DIndex(x, y + 1)] == thisColour)
                        {
                            tiles[get1DIndex(x, y)] = topLeft;
                        }
                        if (tiles[get1DIndex(x - 1, y - 1)] == topTowardsRight &&
                            tiles[get1DIndex(x, y - 1)] == thisColour &&
                            tiles[get1DIndex(x - 1, y)] == topTowardsRight &&
                            tiles[get1DIndex(x + 1, y)] == thisColour &&
                            tiles[get1DIndex(x - 1, y + 1)] == topTowardsRight &&
                            tiles[get1DIndex(x, y + 1)] == topTowardsRight &&
                            tiles[get1DIndex(x + 1, y + 1)] == topTowardsRight)
                        {
                            tiles[get1DIndex(x, y)] = topTowardsRight;
                        }
                        if (tiles[get1DIndex(x - 1, y - 1)] == bottomLeft &&
                            tiles[get1DIndex(x, y - 1)] == bottomLeft &&
                            tiles[get1DIndex(x + 1, y - 1)] == bottomLeft &&
                            tiles[get1DIndex(x - 1, y)] == thisColour &&
                            tiles[get1DIndex(x + 1, y)] == bottomLeft &&
                            tiles[get1DIndex(x, y + 1)] == thisColour &&
                            tiles[get1DIndex(x + 1, y + 1)] == bottomLeft)
                        {
                            tiles[get1DIndex(x, y)] = bottomLeft;
                        }
                        if (tiles[get1DIndex(x, y - 1)] == thisColour &&
                            tiles[get1DIndex(x + 1, y - 1)] == bottomTowardsRight &&
                            tiles[get1DIndex(x - 1, y)] == thisColour &&
                            tiles[get1DIndex(x + 1, y)] == bottomTowardsRight &&
                            tiles[get1DIndex(x - 1, y + 1)] == bottomTowardsRight &&
                            tiles[get1DIndex(x, y + 1)] == bottomTowardsRight &&
                            tiles[get1DIndex(x + 1, y + 1)] == bottomTowardsRight)
                        {
                            tiles[get1DIndex(x, y)] = bottomTowardsRight;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rounds staircase corners in place: a tile at the outer corner of its own colour's area,
        /// with a second colour along the row and column around that corner, takes the second
        /// colour. The four blocks test the top-left, bottom-left, top-right and bottom-right
        /// corners in turn. Tiles are skipped when the tile itself or its top-left or top-right
        /// neighbour is Color.White.
        /// </summary>
        private void softenCorners()
        {
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    if (x > 0 && x < width - 1 && y > 0 && y < height - 1)
                    {
                        Color thisColour = tiles[get1DIndex(x, y)];
                        Color topLeft = tiles[get1DIndex(x - 1, y - 1)];
                        Color topTowardsRight = tiles[get1DIndex(x - 1, y - 1)];
                        Color bottomLeft = tiles[get1DIndex(x + 1, y - 1)];
                        Color bottomTowardsRight = tiles[get1DIndex(x + 1, y - 1)];

                        if (tiles[get1DIndex(x, y)] == Color.White || topLeft == Color.White || topTowardsRight == Color.White || bottomLeft == Color.White || bottomTowardsRight == Color.White)
                        {
                            continue;
                        }

                        // With G for this tile's colour and Y for the other, the neighbourhood
                        // reads Y Y Y / Y G G / Y G ?, so the tile becomes Y and the top-left
                        // corner is cut diagonally.
                        if (tiles[get1DIndex(x - 1, y - 1)] == topLeft &&
                            tiles[get1DIndex(x, y - 1)] == topLeft &&
                            tiles[get1DIndex(x + 1, y - 1)] == topLeft &&
                            tiles[get1DIndex(x - 1, y)] == topLeft &&
                            tiles[get1DIndex(x + 1, y)] == thisColour &&
                            tiles[get1DIndex(x - 1, y + 1)] == topLeft &&
                            tiles[get1DIndex(x, y + 1)] == thisColour)
                        {
                            tiles[get1DIndex(x, y)] = topLeft;
                        }
                        // Bottom-left corner: Y G ? / Y G G / Y Y Y, where Y is the colour of the
                        // top-left neighbour.
                        if (tiles[get1DIndex(x - 1, y - 1)] == topTowardsRight &&
                            tiles[get1DIndex(x, y - 1)] == thisColour &&
                            tiles[get1DIndex(x - 1, y)] == topTowardsRight &&
                            tiles[get1DIndex(x + 1, y)] == thisColour &&
                            tiles[get1DIndex(x - 1, y + 1)] == topTowardsRight &&
                            tiles[get1DIndex(x, y + 1)] == topTowardsRight &&
                            tiles[get1DIndex(x + 1, y + 1)] == topTowardsRight)
                        {
                            tiles[get1DIndex(x, y)] = topTowardsRight;
                        }
                        // Top-right corner: Y Y Y / G G Y / ? G Y, where Y is the colour of the
                        // top-right neighbour.
                        if (tiles[get1DIndex(x - 1, y - 1)] == bottomLeft &&
                            tiles[get1DIndex(x, y - 1)] == bottomLeft &&
                            tiles[get1DIndex(x + 1, y - 1)] == bottomLeft &&
                            tiles[get1DIndex(x - 1, y)] == thisColour &&
                            tiles[get1DIndex(x + 1, y)] == bottomLeft &&
                            tiles[get1DIndex(x, y + 1)] == thisColour &&
                            tiles[get1DIndex(x + 1, y + 1)] == bottomLeft)
                        {
                            tiles[get1DIndex(x, y)] = bottomLeft;
                        }
                        // Bottom-right corner: ? G Y / G G Y / Y Y Y, where Y is again the colour
                        // of the top-right neighbour.
                        if (tiles[get1DIndex(x, y - 1)] == thisColour &&
                            tiles[get1DIndex(x + 1, y - 1)] == bottomTowardsRight &&
                            tiles[get1DIndex(x - 1, y)] == thisColour &&
                            tiles[get1DIndex(x + 1, y)] == bottomTowardsRight &&
                            tiles[get1DIndex(x - 1, y + 1)] == bottomTowardsRight &&
                            tiles[get1DIndex(x, y + 1)] == bottomTowardsRight &&
                            tiles[get1DIndex(x + 1, y + 1)] == bottomTowardsRight)
                        {
                            tiles[get1DIndex(x, y)] = bottomTowardsRight;
                        }
                    }
                }
            }
        } 

        /// <summary>
        /// Matches a 5x5 template centred on (patchX,patchY): row i of patch covers map row patchY
        /// - 2 + i, and character j + 2 covers column patchX + j. Any cell outside the static
        /// mapWidth x mapHeight area fails the match, so centres within two tiles of the edge never
        /// match.
        /// </summary>
        public bool checkPatch5by5(string[] patch, int patchX, int patchY, Color backColour, Color foreColour)
        {
            for (int i = 0, y = -2; y <= 2; i++, y++)
            {
                string row = patch[i];
                for (int j = -2, x = -2; x <= 2; j++, x++)
                {
                    int xIndex = x + patchX;
                    int yIndex = y + patchY;
                    if (xIndex >= 0 && xIndex < mapWidth && yIndex >= 0 && yIndex < mapHeight)
                    {
                        if (!isCorrectColour(row[j + 2], tiles[get1DIndex(xIndex, yIndex)], backColour, foreColour))
                        {
                            return false;
                        }
                    }
                    else
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The 3x3 form of checkPatch5by5, centred on (patchX,patchY); centres on the outer row or
        /// column never match.
        /// </summary>
        public bool checkPatch3by3(string[] patch, int patchX, int patchY, Color backColour, Color foreColour)
        {
            for (int i = 0, y = -1; y <= 1; i++, y++)
            {
                string row = patch[i];
                for (int j = -1, x = -1; x <= 1; j++, x++)
                {
                    int xIndex = x + patchX;
                    int yIndex = y + patchY;
                    if (xIndex >= 0 && xIndex < mapWidth && yIndex >= 0 && yIndex < mapHeight)
                    {
                        if (!isCorrectColour(row[j + 1], tiles[get1DIndex(xIndex, yIndex)], backColour, foreColour))
                        {
                            return false;
                        }
                    }
                    else
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// '#' requires backColour and 'B' requires foreColour; any other character never matches.
        /// </summary>
        public bool isCorrectColour(char tile, Color colour, Color backColour, Color foreColour)
        {
            if (tile == '#' && colour == backColour)
            {
                return true;
            }
            else if (tile == 'B' && colour == foreColour)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Draws the influence-tinted map row by row as runs: neighbouring tiles with the same
        /// packed colour are drawn as one stretched sprite of Bias.texture. A run is drawn when the
        /// colour changes or when a tile lies past the right or bottom edge of the screen, and the
        /// row stops there. Corner wedges are drawn afterwards when the zoom is large enough.
        /// </summary>
        public void draw()
        {
            // With tileSize 10 this equals the zoom, so wedges are drawn from zoom 0.1 upward.
            float pos = tileSize * Bias.camera.zoom / 10;

            float scaledTileSize = Bias.camera.zoom * tileSize;
            float ofX = Bias.camera.X * Bias.camera.zoom; // save multiplications (zoom is constant across a single draw)
            float ofY = Bias.camera.Y * Bias.camera.zoom;
            float endPosX = Bias.graphicsWidth + scaledTileSize;
            float endPosY = Bias.graphicsHeight + scaledTileSize;
            for (int y = 0; y < height; y++)
            {
                // Each row starts with an empty pending blue run; if the first tile is a different
                // colour, that zero-length run is drawn just left of the first tile.
                int runColourInt = Color.Blue.R + Color.Blue.G * 256 + Color.Blue.B * 256 * 256;
                Color runColour = Color.Blue;
                int count = 0;
                for (int x = 0; x < width; x++)
                {
                    float posX = x * scaledTileSize - ofX;
                    float posY = y * scaledTileSize - ofY;
                    bool outside = false;
                    if (posX > endPosX || posY > endPosY) // past the right or bottom edge of the screen
                    {
                        outside = true;
                    }
                    if (intInfluenceTiles[x + y * width] != runColourInt || outside)// if its outside the screen or it is different from the one before
                    {
                        // count tiles follow the first tile of the run, so the width is
                        // scaledTileSize * (count + 1) and the sprite ends at the current tile's
                        // left edge. At zoom 2 with tileSize 10, a three-tile run (count 2) ending
                        // before x = 5 is 60 wide and starts at 40 - ofX, covering tiles 2 to 4.
                        Vector2 runScale = new Vector2(scaledTileSize * count + tileSize * Bias.camera.zoom, scaledTileSize); // the run of equal tiles is drawn as one stretched rectangle
                        Vector2 drawPoint = new Vector2(posX - runScale.X, posY);
                        Bias.spriteBatch.Draw(Bias.texture, drawPoint, null, runColour, 0, Vector2.Zero, runScale, SpriteEffects.None, 0);
                        runColourInt = intInfluenceTiles[x + y * width];
                        runColour = influenceTiles[x + y * width];
                        count = 0;
                    }
                    else
                        count++;
                    if (outside) // the rest of the row is off screen, continue with the next row
                        break;
                }
            }
            if (pos >= 0.1f)
                drawDiagonals();
        }
        /// <summary>
        /// Draws one rotated wedge texture per entry of diagonalsList at its tile, greyed and
        /// tinted by the same rules as setInfluenceForTile, and skips wedges that lie outside the
        /// screen by more than size.
        /// </summary>
        public void drawDiagonals()
        {
            // Texture scale: tileSize 10 at zoom 1 gives 0.1.
            float size = tileSize * Bias.camera.zoom / 100;
            Vector2 scale = new Vector2(size, size);
            float ofX = Bias.camera.X * Bias.camera.zoom;
            float ofY = Bias.camera.Y * Bias.camera.zoom;
            float scaledTileSize = Bias.camera.zoom * tileSize;
            for (int i = 0; i < diagonalsList.Count; i++)
            {
                int index = diagonalsList[i].index;
                // Recovers the tile from its 1D index: with width 500, index 1234 gives y 2 and x
                // 234.
                int y = index / width;
                int x = index - width * y;
                Color colour = diagonalsList[i].colour;
                if (colour.B < 240)
                {
                    colour = getGrayscaleVersion(diagonalsList[i].colour);
                }
                Texture2D diagonalTexture = null;
                if (diagonalsList[i].direction == DiagonalDirection.BottomRight)
                {
                    diagonalTexture = grass01angle90;
                }
                else if (diagonalsList[i].direction == DiagonalDirection.BottomLeft)
                {
                    diagonalTexture = grass01angle180;
                }
                else if (diagonalsList[i].direction == DiagonalDirection.TopLeft)
                {
                    diagonalTexture = grass01angle270;
                }
                else if (diagonalsList[i].direction == DiagonalDirection.TopRight)
                {
                    diagonalTexture = grass01angle0;
                }
                // The influence is read from the global Bias.map using the static mapWidth as the
                // row stride, not from this instance's influenceMap.
                Influence influence = Bias.map.influenceMap[x + y * mapWidth];
                if (influence != Influence.Num)
                {
                    if (colour.B < 240)
                    {
                        if (influence == Influence.Industry)
                        {
                            colour = Color.Lerp(player1Colour, colour, 0.5f);
                        }
                        else if (influence == Influence.Nature)
                        {
                            colour = Color.Lerp(player2Colour, colour, 0.5f);
                        }
                        else if (influence == Influence.Nomads)
                        {
                            colour = Color.Lerp(player3Colour, colour, 0.5f);
                        }
                    }
                }
                float posX = x * scaledTileSize - ofX;
                float posY = y * scaledTileSize - ofY;
                // The bounds are widened by size on every side, so wedges just outside the screen
                // edges are still drawn.
                if (posX >= -size && posX <= Bias.graphicsWidth + size && posY >= -size && posY <= Bias.graphicsHeight + size)
                {
                    Bias.spriteBatch.Draw(diagonalTexture, new Vector2(posX, posY), null, colour, 0, Vector2.Zero, scale, SpriteEffects.None, 0);
                }
            }
        }
    }
}
