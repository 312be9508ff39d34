/*
 * Tests XMLScene's Form1 by showing it and calling its private handlers by reflection through Ui:
 * LoadScene, the timer tick and the scene view mouse handlers. It then reads the form's private
 * GraphicsSystem, tree and controls to check the results. xUnit builds a new instance for each
 * test, so every test gets its own form and its own copy of the data folder. The constructor
 * switches the working directory into that folder, and Dispose switches it back, disposes the form
 * and deletes the folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Lib3D;
using Xunit;

namespace Tests
{
    /// <summary>
    /// XMLScene's jobs, through its Form1 shown on the display, loading as its File menu does.
    /// </summary>
    public class XMLSceneTests : IDisposable
    {
        private readonly XMLScene.Form1 _Form = Ui.Show<XMLScene.Form1>();
        private readonly string _Folder = Ui.DataFolder();
        /// <summary>
        /// Field initializers run before the constructor body, so this holds the directory as it
        /// was before the switch to _Folder.
        /// </summary>
        private readonly string _WorkingFolder = Environment.CurrentDirectory;

        public XMLSceneTests()
        {
            // OBJSceneNode elements name their files relative to the folder the program runs in.
            Environment.CurrentDirectory = _Folder;
        }

        /// <summary>
        /// The working directory is restored before the delete, because Windows does not delete a
        /// directory that is a process's current directory.
        /// </summary>
        public void Dispose()
        {
            Environment.CurrentDirectory = _WorkingFolder;
            _Form.Dispose();
            Directory.Delete(_Folder, true);
        }

        private GraphicsSystem GraphicsSystem
        {
            get { return Ui.Get<GraphicsSystem>(_Form, "_GraphicsSystem"); }
        }

        private TreeView Tree
        {
            get { return Ui.Get<TreeView>(_Form, "_SceneTree"); }
        }

        private void Load(string file)
        {
            Ui.Call(_Form, "LoadScene", Path.Combine(_Folder, file));
        }

        private void Mouse(string action, MouseButtons button, int x, int y)
        {
            // Builds the handler name, for example "_SceneView_MouseMove", and passes a null
            // sender with one click and no wheel delta.
            Ui.Call(_Form, "_SceneView_Mouse" + action, null, new MouseEventArgs(button, 1, x, y, 0));
        }

        private static void AssertClose(Vector3 expected, Vector3 actual)
        {
            // Compares the length of the difference rounded to nine decimal places, so rounding
            // left by rotations and centring does not fail the test.
            Assert.Equal(0, (expected - actual).Length(), 9);
        }

        [Fact]
        public void StartDrawsAnEmptyViewThroughACameraOfItsAspect()
        {
            Ui.Call(_Form, "_Timer_Tick", null, EventArgs.Empty);

            Assert.Same(Ui.Get<PictureBox>(_Form, "_SceneView"), GraphicsSystem.ViewControl);
            Assert.Equal(GraphicsSystem.Aspect, GraphicsSystem.Camera.Aspect);
            Assert.True(Ui.Get<Timer>(_Form, "_Timer").Enabled);
        }

        [Fact]
        public void OpenXMLSceneBuildsItsNodesTreeAndCamera()
        {
            Load("scene.xml");

            Assert.Equal("XML Scene - " + Path.Combine(_Folder, "scene.xml"), _Form.Text);
            Assert.Equal(new[] { "LightSceneNode", "TransformSceneNode" }, Tree.Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.Equal("model.obj", Assert.Single(Tree.Nodes[1].Nodes.Cast<TreeNode>()).Text);
            Assert.Equal(new Vector3(150, 100, 200), GraphicsSystem.Camera.Position);

            var light = (LightSceneNode)Tree.Nodes[0].Tag;
            Assert.Equal(new Vector3(100, 200, 300), light.Position);
            Assert.Equal(0.0001, light.Attenuation);

            var transform = (TransformSceneNode)Tree.Nodes[1].Tag;
            // Sending the X axis to (√0.5, 0, −√0.5) is a 45° turn about Y, since cos 45° = sin
            // 45° = √0.5.
            AssertClose(new Vector3(Math.Sqrt(0.5), 0, -Math.Sqrt(0.5)), transform.Transform * new Vector3(1, 0, 0));
            var obj = (OBJSceneNode)Tree.Nodes[1].Nodes[0].Tag;
            Assert.Equal(new Vector3(100, 100, 100), obj.Scale);
            Assert.Equal(new Vector3(-50, 0, 0), obj.Position);
        }

        [Fact]
        public void OpenOBJScalesAndCentresItLitByTwoLightsInItsMaterials()
        {
            Load("model.obj");

            SceneNode root = GraphicsSystem.RootNode;
            Assert.Equal(new[] { "LightSceneNode", "LightSceneNode", "model.obj" }, root.Select(n => n.Name));
            var obj = (OBJSceneNode)root.Last;
            Assert.Equal(new Vector3(100, 100, 100), obj.Scale);
            // AssertClose is used here because the computed offset may carry rounding, while the
            // scale is compared exactly.
            AssertClose(new Vector3(-50, -50, -50), obj.Position);
            Assert.Equal(new Vector3(100, 100, 100), GraphicsSystem.Camera.Position);

            Assert.Equal(new[] { "red", "green" }, obj.Materials.Select(m => m.Name));
            Assert.Equal(new Vector4(1, 0, 0, 1), obj.Materials[0].DiffuseColor);
            Assert.Equal(new[] { 6, 3 }, obj.Materials.Select(m => m.GeometryBuffer.Indices.Count));
            Assert.All(obj.Materials[0].GeometryBuffer.Vertices, v => Assert.Equal(new Vector3(0, 0, 1), v.Normal));
            Assert.All(obj.Materials[1].GeometryBuffer.Vertices, v => AssertClose(new Vector3(0, -1, 0), v.Normal));
        }

        [Fact]
        public void SelectingANodeDrawsItsBoundsAlone()
        {
            Load("scene.xml");

            Tree.SelectedNode = Tree.Nodes[1];
            Ui.Call(_Form, "_Timer_Tick", null, EventArgs.Empty);

            var transform = (SceneNode)Tree.Nodes[1].Tag;
            Assert.True(transform.DrawBounds);
            Assert.False(((SceneNode)Tree.Nodes[0].Tag).DrawBounds);
            Assert.False(transform.First.DrawBounds);
            Assert.Equal(new AABBox(new Vector3(-50, 0, 0), new Vector3(50, 100, 100)), transform.Bounds);
        }

        [Fact]
        public void MiddleDragTurnsLeftDragMovesInTheViewPlaneRightDragMovesAlongUp()
        {
            Load("scene.xml");
            Camera camera = GraphicsSystem.Camera;
            Vector3 position = camera.Position;

            Mouse("Down", MouseButtons.Middle, 10, 10);
            // A move of (20, 6) from the press point turns the view: the position stays put, the
            // target stays as far from it as the position is from the origin, and the view
            // direction stays perpendicular to Up.
            Mouse("Move", MouseButtons.Middle, 30, 16);
            Assert.Equal(position, camera.Position);
            Assert.Equal(position.Length(), (camera.Target - position).Length(), 9);
            Assert.NotEqual(Vector3.Zero, camera.Target);
            Assert.Equal(0, Vector3.Dot(camera.Target - position, camera.Up), 9);

            Vector3 up = camera.Up;
            // There is no new press, so the move is measured from the last point (30, 16): (4,
            // −3), whose length √(16 + 9) = 5 is the distance moved, none of it along Up.
            Mouse("Move", MouseButtons.Left, 34, 13);
            Assert.Equal(0, Vector3.Dot(camera.Position - position, up), 9);
            Assert.Equal(5, (camera.Position - position).Length(), 9);

            position = camera.Position;
            up = camera.Up;
            // Moving from (34, 13) to (34, 10) is 3 pixels up the screen, which is expected to
            // move the camera 3 units along Up.
            Mouse("Move", MouseButtons.Right, 34, 10);
            AssertClose(up * 3, camera.Position - position);
        }

        [Fact]
        public void AnElementThatIsNoSceneNodeFailsToAnEmptyScene()
        {
            Load("scene.xml");
            File.WriteAllText(Path.Combine(_Folder, "bad.xml"),
                "<Scene><Camera><Position>0 0 1</Position><Target>0 0 0</Target><Up>0 1 0</Up></Camera><Bogus/></Scene>");

            // The message box waits for a click; a timer reads and closes it.
            string message = null;
            // LoadScene blocks inside the modal box's own message loop, and this Windows Forms
            // timer still ticks on the same thread during that loop.
            var closer = new Timer { Interval = 50 };
            closer.Tick += (sender, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                {
                    // Takes the text from whichever private string field of the box starts with
                    // "Failed".
                    message = box.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                        .Select(f => f.GetValue(box) as string).FirstOrDefault(s => s != null && s.StartsWith("Failed"));
                    box.Close();
                }
            };
            closer.Start();
            Load("bad.xml");
            closer.Dispose();

            Assert.StartsWith("Failed to load scene", message);
            // scene.xml was loaded first, so these checks show that a failed load also clears the
            // scene that was already open.
            Assert.Empty(GraphicsSystem.RootNode);
            Assert.Empty(Tree.Nodes);
            Assert.Equal("XML Scene", _Form.Text);
        }
    }
}
