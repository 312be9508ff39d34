/*
 * Tests Extrude's Form1 by invoking its private handlers by name and inspecting its private 2D and
 * 3D scenes. xUnit builds a new instance for each test, so every test gets its own form and data
 * folder, and Dispose removes both afterwards. The helpers map world points to pixels of the 2D
 * view so that synthetic clicks land where a test means them to. Polygons is the editable layer,
 * the 2D scene's last child, and its Previous sibling is the background layer. Mesh is the buffer
 * that extrusion fills.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Extrude;
using Lib3D;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Extrude's jobs, through its Form1's handlers and the scenes that Form1_Load builds and clones.
    /// </summary>
    public class ExtrudeTests : IDisposable
    {
        /// <summary>
        /// The two diffuse colours for the two windings. The points (490, 340), (500, 350), (0, 0)
        /// have a positive shoelace sum in (x, z), 1500, and are red. The points (500, 350), (0,
        /// 0), (0, 350) have a negative sum, -175000, and are blue.
        /// </summary>
        private static readonly Vector4 Red = new Vector4(1, 0, 0, 1), Blue = new Vector4(0, 0, 1, 1);

        private readonly Extrude.Form1 _Form = Ui.Show<Extrude.Form1>();
        private readonly string _Folder = Ui.DataFolder();

        public void Dispose()
        {
            _Form.Dispose();
            Directory.Delete(_Folder, true);
        }

        private Scene2D Scene2D
        {
            get { return Ui.Get<Scene2D>(_Form, "_Scene2D"); }
        }

        private Scene3D Scene3D
        {
            get { return Ui.Get<Scene3D>(_Form, "_Scene3D"); }
        }

        private SceneNode Polygons
        {
            get { return Scene2D.Last; }
        }

        private GeometryBuffer Mesh
        {
            get { return Scene3D.First.Materials[0].GeometryBuffer; }
        }

        private void Mouse(string view, string action, MouseButtons button, int x, int y)
        {
            // The handler name is built from view and action, so Mouse("2D", "Down", ...) names
            // _View2D_MouseDown; the args carry one click and no wheel delta.
            Ui.Call(_Form, "_View" + view + "_Mouse" + action, null, new MouseEventArgs(button, 1, x, y, 0));
        }

        /// <summary>
        /// The pixel of the 2D view nearest world (x, z), with the default zoom of 500 and the view
        /// looking down Y with Z up the screen, so that world X grows to the left.
        /// </summary>
        private Point Pixel(double x, double z)
        {
            Size size = Scene2D.GraphicsSystem.ViewControl.ClientSize;
            // For a 500 by 300 view the half-width is 500 * 500 / 300 ≈ 833.3 world units. World
            // (0, 0) then maps to pixel (250, 150), and (833.3, 500) maps to (0, 0). Rounding to
            // whole pixels makes the point only nearest.
            return new Point((int)Math.Round((1 - x / (500.0 * size.Width / size.Height)) * size.Width / 2), (int)Math.Round((1 - z / 500) * size.Height / 2));
        }

        /// <summary>
        /// The world point under a pixel of the 2D view, as Pixel maps it.
        /// </summary>
        private Vector2 World(Point pixel)
        {
            Size size = Scene2D.GraphicsSystem.ViewControl.ClientSize;
            // Reverses Pixel without rounding, so World(Pixel(x, z)) is the exact point a click
            // reaches, within half a pixel of (x, z).
            return new Vector2((1 - 2.0 * pixel.X / size.Width) * 500.0 * size.Width / size.Height, (1 - 2.0 * pixel.Y / size.Height) * 500);
        }

        /// <summary>
        /// A click in the 2D view near world (x, z) with the given edit radio checked.
        /// </summary>
        private void Click(string radio, double x, double z, bool snap = true)
        {
            Point pixel = Pixel(x, z);
            // The radio and snap box are set before pressing, so the handlers see the chosen mode;
            // Down and Up come at the same pixel.
            Ui.Get<RadioButton>(_Form, radio).Checked = true;
            Ui.Get<CheckBox>(_Form, "_SnapCheck").Checked = snap;
            Mouse("2D", "Down", MouseButtons.Left, pixel.X, pixel.Y);
            Mouse("2D", "Up", MouseButtons.Left, pixel.X, pixel.Y);
        }

        private string PolyFile(string text)
        {
            string file = Path.Combine(_Folder, "outline.poly");
            // "p 0_0 1_0" is written as the lines "p", "0 0" and "1 0"; each call overwrites the
            // same file.
            File.WriteAllText(file, text.Replace(' ', '\n').Replace('_', ' '));
            return file;
        }

        private void Extrude(string poly, double height, double scale)
        {
            // false loads the outline as the editable layer; the test at LoadBg passes true for
            // the grey background.
            Scene2D.Load(PolyFile(poly), false);
            Ui.Get<TextBox>(_Form, "_ExtHeightText").Text = height.ToString();
            Ui.Get<TextBox>(_Form, "_TexScaleText").Text = scale.ToString();
            Ui.Call(_Form, "_ExtrudeButton_Click", null, EventArgs.Empty);
        }

        [Fact]
        public void StartMakesTheClonesTheDrawnRootsAndStartsTheTimer()
        {
            // After one tick, each scene must be its graphics system's root, with three 2D
            // children and two light nodes in 3D, and the timer must be running.
            Ui.Call(_Form, "_Timer_Tick", null, EventArgs.Empty);

            Assert.Same(Scene2D, Scene2D.GraphicsSystem.RootNode);
            Assert.Same(Scene3D, Scene3D.GraphicsSystem.RootNode);
            Assert.Equal(3, Scene2D.Count());
            Assert.Equal(2, Scene3D.OfType<LightSceneNode>().Count());
            Assert.True(Ui.Get<Timer>(_Form, "_Timer").Enabled);
        }

        [Fact]
        public void AddClicksAddSnappedPointsToOnePolygonColouredByWinding()
        {
            // Without snapping, the point is the exact world point under the pixel, which is why
            // it is compared with World(Pixel(...)) to 9 places. With snapping, the same click
            // lands on (500, 350).
            Click("_AddRadio", 490, 340, false);
            Click("_AddRadio", 490, 340);
            Click("_AddRadio", 0, 0);

            var polygon = (Polygon)Assert.Single(Polygons);
            Vector2 expected = World(Pixel(490, 340));
            Assert.Equal(expected.X, polygon.Points[0].X, 9);
            Assert.Equal(expected.Y, polygon.Points[0].Y, 9);
            Assert.Equal(new Vector2(500, 350), polygon.Points[1]);
            Assert.Equal(new Vector2(0, 0), polygon.Points[2]);
            Assert.Equal(Red, polygon.Materials[0].DiffuseColor);
        }

        [Fact]
        public void MoveDragsTheVertexUnderTheMouseToASnappedPlace()
        {
            Click("_AddRadio", 0, 0);
            Ui.Get<RadioButton>(_Form, "_MoveRadio").Checked = true;

            // The press at (5, -4) is a few units from the vertex at (0, 0) and still picks it up;
            // the drag target is snapped.
            Point vertex = Pixel(5, -4), target = Pixel(490, 340);
            Mouse("2D", "Down", MouseButtons.Left, vertex.X, vertex.Y);
            Mouse("2D", "Move", MouseButtons.Left, target.X, target.Y);

            Assert.Equal(new Vector2(500, 350), ((Polygon)Polygons.First).Points[0]);
        }

        [Fact]
        public void DeletingTheOnlyPointRemovesThePolygon()
        {
            Click("_AddRadio", 0, 0);
            // Deleting the last point of a polygon removes the polygon from the layer as well.
            Click("_DeleteRadio", 5, -4);

            Assert.Empty(Polygons);
        }

        [Fact]
        public void LeftDragPansAndRightDragZoomsThe2DView()
        {
            Camera camera = Scene2D.GraphicsSystem.Camera;
            Ui.Get<RadioButton>(_Form, "_CameraRadio").Checked = true;

            // The expected values move the camera 50 in X for 10 pixels right and 20 in Z for 4
            // pixels down, keeping its height above the target.
            Mouse("2D", "Down", MouseButtons.Left, 100, 100);
            Mouse("2D", "Move", MouseButtons.Left, 110, 104);
            Assert.Equal(new Vector3(50, 1, 20), camera.Position);
            Assert.Equal(new Vector3(50, 0, 20), camera.Target);

            Mouse("2D", "Down", MouseButtons.Right, 0, 0);
            // Ten pixels of right drag down raise Top from the default 500 to 600.
            Mouse("2D", "Move", MouseButtons.Right, 0, 10);
            Assert.Equal(600, camera.Top);
        }

        [Fact]
        public void SwapWReversesTheSelectedPolygonAndFlipsItsColour()
        {
            Click("_AddRadio", 500, 350);
            Click("_AddRadio", 0, 0);
            Click("_AddRadio", 0, 350);
            var polygon = (Polygon)Polygons.First;
            Assert.Equal(Blue, polygon.Materials[0].DiffuseColor);

            // Reversing the order puts the first point last and flips the shoelace sign, so the
            // colour turns red.
            Ui.Call(_Form, "_SwapWButton_Click", null, EventArgs.Empty);

            Assert.Equal(new Vector2(500, 350), polygon.Points[2]);
            Assert.Equal(Red, polygon.Materials[0].DiffuseColor);
        }

        [Fact]
        public void ClearEmptiesBothLayersAndTheMesh()
        {
            // Fills all three places that Clear must empty: the editable layer, the background
            // layer and the extruded mesh.
            Extrude("p 0_0 100_0 0_100", 10, 0.01);
            Scene2D.Load(PolyFile("p 0_0 50_0 0_50"), true);

            Ui.Call(_Form, "_ClearButton_Click", null, EventArgs.Empty);

            Assert.Empty(Polygons);
            Assert.Empty(Polygons.Previous);
            Assert.Empty(Mesh.Indices);
        }

        [Fact]
        public void LoadPolySkipsBlankAndCommentLinesAndSavePolyWritesItBack()
        {
            // The double space writes an empty line after the comment line, and Load must skip
            // both. Skip(1) leaves out the first line Save writes, and spaces are turned back into
            // underscores for the comparison.
            Scene2D.Load(PolyFile("#_outline  p 0_0 1.5_0 0_2 p 10_10 20_10 10_20"), false);
            string saved = Path.Combine(_Folder, "saved.poly");
            Scene2D.Save(saved);

            Assert.Equal(2, Polygons.Count());
            Assert.Equal("p 0_0 1.5_0 0_2 p 10_10 20_10 10_20".Split(' '),
                File.ReadAllLines(saved).Skip(1).Select(line => line.Replace(' ', '_')));
        }

        [Fact]
        public void LoadBgDrawsAGreyLayerThatIsNeverSaved()
        {
            Scene2D.Load(PolyFile("p 0_0 1_0 0_1"), false);
            // Save writes only the editable layer: one first line, plus "p" and three points,
            // gives 5 lines; the two grey polygons are left out.
            Scene2D.Load(PolyFile("p 5_5 6_5 5_6 p 7_7 8_7 7_8"), true);
            string saved = Path.Combine(_Folder, "saved.poly");
            Scene2D.Save(saved);

            Assert.Single(Polygons);
            Assert.All(Polygons.Previous, p => Assert.Equal(new Vector4(0.4, 0.4, 0.4, 1), p.Materials[0].DiffuseColor));
            Assert.Equal(2, Polygons.Previous.Count());
            Assert.Equal(5, File.ReadAllLines(saved).Length);
        }

        [Fact]
        public void ExtrudeMakesAClosedPrismFacingOutWithScaledTextureCoordinates()
        {
            // A unit square has 6 faces of 2 triangles, which gives 36 indices. Every normal must
            // point away from the centre (0.5, 5, 0.5), and every winding must agree with its
            // normal. Texture coordinates are the face's plane coordinates times 0.5: (X, Z) on
            // caps, (Z, Y) on X-facing walls and (X, Y) otherwise.
            Extrude("p 0_0 1_0 1_1 0_1", 10, 0.5);

            Assert.Equal(36, Mesh.Indices.Count);
            var center = new Vector3(0.5, 5, 0.5);
            for (int i = 0; i != Mesh.Indices.Count; i += 3)
            {
                Vertex a = Mesh.Vertices[Mesh.Indices[i]], b = Mesh.Vertices[Mesh.Indices[i + 1]], c = Mesh.Vertices[Mesh.Indices[i + 2]];
                Vector3 winding = Vector3.Cross(b.Position - a.Position, c.Position - a.Position);
                Assert.True(Vector3.Dot(a.Normal, (a.Position + b.Position + c.Position) / 3 - center) > 0);
                Assert.True(Vector3.Dot(winding, a.Normal) > 0);
            }

            foreach (Vertex v in Mesh.Vertices)
            {
                Assert.True(v.Position.Y == 0 || v.Position.Y == 10);
                Vector2 plane = Math.Abs(v.Normal.Y) == 1 ? new Vector2(v.Position.X, v.Position.Z)
                              : Math.Abs(v.Normal.X) == 1 ? new Vector2(v.Position.Z, v.Position.Y)
                              : new Vector2(v.Position.X, v.Position.Y);
                Assert.Equal(new Vector2(plane.X * 0.5, plane.Y * 0.5), v.TexCoord);
            }
        }

        [Fact]
        public void ExtrudeCapsCoverAConcaveOutlineExactly()
        {
            // The shoelace sum of this arrow-notched outline is 0 - 12 + 16 + 16 + 0 = 20, an area
            // of 10. Each cap's triangles must all face their side and add up to exactly that.
            Extrude("p 0_0 2_3 4_0 4_4 0_4", 1, 0.01);

            foreach (double side in new[] { 1.0, -1.0 })
            {
                double area = 0;
                for (int i = 0; i != Mesh.Indices.Count; i += 3)
                {
                    Vertex a = Mesh.Vertices[Mesh.Indices[i]], b = Mesh.Vertices[Mesh.Indices[i + 1]], c = Mesh.Vertices[Mesh.Indices[i + 2]];
                    if (a.Normal.Y != side) continue;

                    double triangle = Vector3.Cross(b.Position - a.Position, c.Position - a.Position).Y * side / 2;
                    Assert.True(triangle > 0);
                    area += triangle;
                }

                Assert.Equal(10, area, 9);
            }
        }

        [Fact]
        public void OutlinesOfOneAndTwoPointsExtrudeToWallsWithoutCaps()
        {
            // Twelve indices make four triangles, and no vertex normal has a Y part, so neither
            // outline produces a cap.
            Extrude("p 5_5 p 0_0 10_0", 10, 0.01);

            Assert.Equal(12, Mesh.Indices.Count);
            Assert.All(Mesh.Vertices, v => Assert.Equal(0, v.Normal.Y));
        }

        [Fact]
        public void TexturedMeshSavedAsOBJReadsBackWithItsTexture()
        {
            Extrude("p 0_0 100_0 100_100 0_100", 50, 0.01);
            string texture = Path.Combine(_Folder, "texture.png");
            using (var bitmap = new System.Drawing.Bitmap(4, 4)) bitmap.Save(texture);

            // A missing file leaves the texture null instead of throwing.
            Scene3D.SetTexture(Path.Combine(_Folder, "missing.png"));
            Assert.Null(Scene3D.First.Materials[0].Texture);
            Scene3D.SetTexture(texture);
            string obj = Path.Combine(_Folder, "mesh.obj");
            Scene3D.Save(obj);

            // Reading the saved OBJ back must give one material with the same index count, the 100
            // by 50 by 100 box, the name mat1 and the same texture file.
            var node = new OBJSceneNode(obj, new TextureLoader(Scene3D.GraphicsSystem));
            Material material = Assert.Single(node.Materials);
            node.CalcBounds();
            Assert.Equal(Mesh.Indices.Count, material.GeometryBuffer.Indices.Count);
            Assert.Equal(new AABBox(Vector3.Zero, new Vector3(100, 50, 100)), node.Bounds);
            Assert.Equal("mat1", material.Name);
            Assert.Equal(texture, material.Texture.FileName);
        }

        [Fact]
        public void LeftDragOrbitsAndRightDragMovesThe3DCamera()
        {
            Camera camera = Scene3D.GraphicsSystem.Camera;
            double distance = (camera.Position - camera.Target).Length();

            Mouse("3D", "Down", MouseButtons.Left, 0, 0);
            // Orbiting must keep the distance to the target and keep the view direction
            // perpendicular to Up.
            Mouse("3D", "Move", MouseButtons.Left, 30, 12);
            Vector3 view = camera.Target - camera.Position;
            Assert.Equal(distance, view.Length(), 9);
            Assert.Equal(0, Vector3.Dot(view, camera.Up), 9);
            Assert.NotEqual(new Vector3(500, 500, 500), camera.Position);

            Mouse("3D", "Down", MouseButtons.Right, 0, 0);
            // Three pixels of right drag must move the camera 20 units further from the target.
            Mouse("3D", "Move", MouseButtons.Right, 0, 3);
            Assert.Equal(distance + 20, (camera.Position - camera.Target).Length(), 9);
        }
    }
}
