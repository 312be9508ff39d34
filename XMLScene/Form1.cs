/*
 * Runs a scene viewer built on Lib3D. When the form loads it creates the graphics system and
 * texture loader, then starts the timer; each tick marks the node selected in the tree for bounds
 * drawing and redraws the view. Loading a file throws away the old scene and builds a new node
 * tree, either around one OBJ model or from an XML description read in order by the Read methods
 * through the shared _Reader. It then compiles every geometry buffer and mirrors the tree into the
 * TreeView. Mouse drags on the view move or rotate the camera.
 */
using System;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using Lib3D;

namespace XMLScene
{
    public partial class Form1 : Form
    {
        //---------------------------------
        //---------------------------------
        private GraphicsSystem  _GraphicsSystem;
        /// <summary>
        /// Mouse position from the previous press or drag event, used to turn each move into a
        /// pixel delta.
        /// </summary>
        private Vector2         _LastMouse;
        private MouseButtons    _Button;
        private TextureLoader   _TexLoader;
        /// <summary>
        /// Non-null only while LoadXMLScene runs; the Read methods consume it strictly in document
        /// order, so they may only be called inside that window.
        /// </summary>
        private XmlReader       _Reader;

        //---------------------------------
        //---------------------------------
        public Form1()
        {
            InitializeComponent();
        }

        //---------------------------------
        //---------------------------------
        private void Form1_Load(object sender, EventArgs e)
        {
            // The texture loader takes the graphics system, so this must be created first.
            _GraphicsSystem = new GraphicsSystem(_SceneView);
            _LastMouse      = new Vector2(0, 0);
            _Button         = MouseButtons.None;
            _TexLoader      = new TextureLoader(_GraphicsSystem);
            // Started last because the tick handler uses the graphics system.
            _Timer.Start();
        }

        //---------------------------------
        //---------------------------------
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Geometry buffers and textures are released before the graphics system they belong
            // to.
            DisposeGeometry(_GraphicsSystem.RootNode);
            _TexLoader.Dispose();
            _GraphicsSystem.Dispose();
        }

        //---------------------------------
        //---------------------------------
        private void _SceneView_MouseDown(object sender, MouseEventArgs e)
        {
            _Button    = e.Button;
            _LastMouse = new Vector2(e.X, e.Y);
        }

        //---------------------------------
        //---------------------------------
        private void _SceneView_MouseUp(object sender, MouseEventArgs e)
        {
            _Button = MouseButtons.None;
        }

        //---------------------------------
        //---------------------------------
        private void _SceneView_MouseMove(object sender, MouseEventArgs e)
        {
            Vector2 p;
            Vector3 f;
            Vector3 u;
            Vector3 l;

            // With no button held nothing moves and _LastMouse is not updated; MouseDown resets
            // it, so the first drag delta is measured from the press point.
            if (e.Button == MouseButtons.None) return;

            //- Calculate p (mouse movement and update _LastMouse)
            p          = new Vector2(e.X, e.Y);
            // Example: last (100,50), now (103,48) gives p = (3,-2).
            p          = p - _LastMouse;
            _LastMouse = new Vector2(e.X, e.Y);

            switch (e.Button)
            {
            //- Rotate camera
            case MouseButtons.Middle:
                // A middle drag passes the raw pixel delta to the camera rotation.
                _GraphicsSystem.Camera.RotateAroundPosition(p);
                break;

            //- Move camera left, right, forward, backward
            case MouseButtons.Left:
            // Right and any other button share this branch but only move along the up vector, so
            // their horizontal delta is ignored.
            default:
                //- Calculate look, up and left vectors
                f = Vector3.Normalize(_GraphicsSystem.Camera.Target - _GraphicsSystem.Camera.Position);
                u = Vector3.Normalize(_GraphicsSystem.Camera.Up);
                // f and u are normalized before the cross product, giving a unit side vector
                // perpendicular to both.
                l = Vector3.Normalize(Vector3.Cross(f, u));

                // Screen Y grows downward; flipping it makes an upward drag positive, meaning
                // forward for the left button and up otherwise.
                p.Y = -p.Y;

                if (e.Button == MouseButtons.Left)
                {
                    // One pixel is one world unit: with p = (3,2) after the flip, the camera moves
                    // 2 along f and 3 along l.
                    _GraphicsSystem.Camera.Position += f * p.Y + l * p.X;
                }
                else
                {
                    _GraphicsSystem.Camera.Position += u * p.Y;
                }

                // The target stays one unit ahead along f, so the view direction is unchanged, and
                // Up is rebuilt perpendicular to f and l.
                _GraphicsSystem.Camera.Target = _GraphicsSystem.Camera.Position + f;
                _GraphicsSystem.Camera.Up     = Vector3.Normalize(Vector3.Cross(l, f));
                break;
            }
        }

        //---------------------------------
        //---------------------------------
        private void _FileOpenMenuItem_Click(object sender, EventArgs e)
        {
            if (_OpenFileDialog.ShowDialog() == DialogResult.OK)
            {
                LoadScene(_OpenFileDialog.FileName);
            }
        }

        //---------------------------------
        //---------------------------------
        private void _Timer_Tick(object sender, EventArgs e)
        {
            // With nothing selected, every node gets DrawBounds cleared.
            if (_SceneTree.SelectedNode == null)
            {
                SetDrawBounds(_GraphicsSystem.RootNode, null);
            }
            else
            {
                // Tag holds the SceneNode stored by BuildSceneTree; if the cast yields null, no
                // node is marked.
                SetDrawBounds(_GraphicsSystem.RootNode, _SceneTree.SelectedNode.Tag as SceneNode);
            }

            // Redraws on every tick whether or not anything changed.
            _GraphicsSystem.Draw();
        }

        //---------------------------------
        // Calculate geometry buffers for entire scene
        //---------------------------------
        private void CompileGeometry(SceneNode sceneNode)
        {
            // Depth-first over the node and all its descendants, compiling each material's buffer;
            // a null node is ignored.
            if (sceneNode != null)
            {
                foreach (var material in sceneNode.Materials)
                {
                    material.GeometryBuffer.Compile();
                }

                foreach (SceneNode child in sceneNode) CompileGeometry(child);
            }
        }

        //---------------------------------
        // Delete all geometry buffers
        //---------------------------------
        private void DisposeGeometry(SceneNode sceneNode)
        {
            // Same walk as CompileGeometry; runs before the root is replaced and on closing.
            if (sceneNode != null)
            {
                foreach (var material in sceneNode.Materials)
                {
                    material.GeometryBuffer.Dispose();
                }

                foreach (SceneNode child in sceneNode) DisposeGeometry(child);
            }
        }

        //---------------------------------
        // Set the node marked as selected to have Bounds drawn
        //---------------------------------
        private void SetDrawBounds(SceneNode sceneNode, SceneNode target)
        {
            if (sceneNode != null)
            {
                // Only the node reference-equal to target gets true, so the previously selected
                // node loses its bounds.
                sceneNode.DrawBounds = sceneNode == target;
                foreach (SceneNode child in sceneNode) SetDrawBounds(child, target);
            }
        }

        //===================================
        // Load scene/file
        //===================================
        private void LoadScene(string file)
        {
            // Keeps the original casing for the title, since file is lower-cased below.
            var fileName = file;
            Text = "XML Scene";

            //---------------------------------
            // Clear out old scene
            DisposeGeometry(_GraphicsSystem.RootNode);
            _SceneTree.Nodes.Clear();
            // A fresh empty root replaces the old one, and the texture cache is cleared so
            // textures do not carry over between scenes.
            _GraphicsSystem.RootNode = new SceneNode(_GraphicsSystem);
            _TexLoader.Clear();

            try
            {
                // Lower-casing lets ".OBJ" match the comparison below; the lowered path is also
                // what the loaders receive.
                file = file.ToLower();

                //---------------------------------
                // Load scene/file
                if (Path.GetExtension(file) == ".obj")
                {
                    LoadOBJScene(file);
                }
                else
                {
                    // Any extension other than .obj is parsed as XML.
                    LoadXMLScene(file);
                }

                //---------------------------------
                // Calculate the geometry buffers and build scene tree
                CompileGeometry(_GraphicsSystem.RootNode);
                // If loading throws, nodes already added stay under the new root, but the tree
                // view stays empty and the title shows no file name.
                BuildSceneTree(_GraphicsSystem.RootNode, _SceneTree.Nodes);

                Text = "XML Scene - " + fileName;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                Console.WriteLine(e.StackTrace);
                MessageBox.Show("Failed to load scene\r\n" + e.Message);
            }
        }

        //---------------------------------
        //---------------------------------
        private void LoadOBJScene(string file)
        {
            // Create geometry
            var obj = new OBJSceneNode(file, _TexLoader);
            // Bounds are measured in model space so the model can be normalized.
            obj.CalcBounds();
            var b = obj.Bounds;

            // Scale bounds based on maximum dimension
            Vector3 d = b.Dimension;
            // m is the largest extent: dimensions (2,4,1) give m = 4, a uniform scale of 25, and a
            // longest side of 100.
            double  m = Math.Max(Math.Max(d.X, d.Y), d.Z);

            // Calculate scale and move to center
            Vector3 scale = new Vector3(100, 100, 100) / m;
            Matrix transform = Matrix.CreateScaling(scale);

            // The bounds are scaled before taking the centre, so the offset is in scaled units:
            // centre (1,2,0.5) becomes (25,50,12.5) and Position becomes (-25,-50,-12.5), putting
            // the model's centre at the origin.
            b = transform * b;

            obj.Scale    = scale;
            obj.Position = -b.Center;

            // Create lights
            _GraphicsSystem.RootNode.AddChild(
                new LightSceneNode(_GraphicsSystem, new Vector3(-500, 500, -500), new Vector4(1, 1, 1, 1), 0.0001));
            // Two white lights sit on opposite diagonal corners with the same attenuation.
            _GraphicsSystem.RootNode.AddChild(
                new LightSceneNode(_GraphicsSystem, new Vector3(500, 500, 500), new Vector4(1, 1, 1, 1), 0.0001));

            _GraphicsSystem.RootNode.AddChild(obj);

            // The camera sits on the diagonal, about 173 units from the origin, outside the
            // 100-unit model.
            _GraphicsSystem.Camera.Position = new Vector3(100, 100, 100);
            _GraphicsSystem.Camera.Target   = new Vector3(0, 0, 0);
            _GraphicsSystem.Camera.Up       = new Vector3(-1, 1, -1);

            // Fix light names
            _GraphicsSystem.RootNode.First.Name       = "LightSceneNode";
            // The two lights are the root's first and second children because they were added to a
            // fresh root before obj; naming them gives the tree view labels.
            _GraphicsSystem.RootNode.First.Next.Name = "LightSceneNode";
        }

        //---------------------------------
        //---------------------------------
        private void LoadXMLScene(string file)
        {
            // Dropping comments, whitespace and processing instructions lets ReadStartElement and
            // IsStartElement see only elements and text.
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreComments               = true;
            settings.IgnoreWhitespace             = true;
            settings.IgnoreProcessingInstructions = true;

            _Reader = null;

            try
            {
                _Reader = XmlReader.Create(file, settings);

                // Consumes the root element whatever its name; the camera element must be its
                // first child.
                _Reader.ReadStartElement();
                ReadCamera();

                // Each remaining child of the root becomes a top-level node, until the root's end
                // tag.
                while (_Reader.IsStartElement())
                {
                    _GraphicsSystem.RootNode.AddChild(ReadSceneNode());
                }

                _Reader.ReadEndElement();
            }
            finally
            {
                // Closes the reader even when parsing throws; the exception still reaches
                // LoadScene.
                if (_Reader != null)
                    _Reader.Close();
                _Reader = null;
            }
        }

        //---------------------------------
        //---------------------------------
        private void ReadCamera()
        {
            // The camera element holds three children in fixed order (position, target, up), each
            // parsed from its string by the Vector3 constructor; their names are not checked.
            _Reader.ReadStartElement();
            _GraphicsSystem.Camera.Position = new Vector3(_Reader.ReadElementContentAsString());
            _GraphicsSystem.Camera.Target   = new Vector3(_Reader.ReadElementContentAsString());
            _GraphicsSystem.Camera.Up       = new Vector3(_Reader.ReadElementContentAsString());
            _Reader.ReadEndElement();
        }

        //---------------------------------
        //---------------------------------
        private SceneNode ReadSceneNode()
        {
            // Dispatches on the current element's name; any other name throws and aborts the load.
            if (_Reader.Name == "LightSceneNode")
                return ReadLightSceneNode();

            if (_Reader.Name == "TransformSceneNode")
                return ReadTransformSceneNode();
            
            if (_Reader.Name == "OBJSceneNode")
                return ReadOBJSceneNode();

            throw new Exception("Not a valid scene node element");
        }

        //---------------------------------
        //---------------------------------
        private LightSceneNode ReadLightSceneNode()
        {
            var light = new LightSceneNode(_GraphicsSystem);

            _Reader.ReadStartElement();

            light.Name        = "LightSceneNode";
            light.Position    = new Vector3(_Reader.ReadElementContentAsString());
            light.Color       = new Vector4(_Reader.ReadElementContentAsString());
            // A light reads position, colour and attenuation in that order, then any nested scene
            // nodes.
            light.Attenuation = _Reader.ReadElementContentAsDouble();

            // Nested start elements become children; the loop stops at this node's end tag.
            while (_Reader.IsStartElement())
            {
                light.AddChild(ReadSceneNode());
            }

            _Reader.ReadEndElement();


            return light;
        }

        //---------------------------------
        //---------------------------------
        private TransformSceneNode ReadTransformSceneNode()
        {
            var transform = new TransformSceneNode(_GraphicsSystem);

            _Reader.ReadStartElement();

            // Reads position, rotation (through SetRotation) and scale in that order.
            transform.Name     = "TransformSceneNode";
            transform.Position = new Vector3(_Reader.ReadElementContentAsString());
            transform.SetRotation(new Vector3(_Reader.ReadElementContentAsString()));
            transform.Scale    = new Vector3(_Reader.ReadElementContentAsString());

            while (_Reader.IsStartElement())
            {
                transform.AddChild(ReadSceneNode());
            }

            _Reader.ReadEndElement();


            return transform;
        }

        //---------------------------------
        //---------------------------------
        private OBJSceneNode ReadOBJSceneNode()
        {
            OBJSceneNode obj = null;

            _Reader.ReadStartElement();

            // The first child is the OBJ path, used as written in the XML with no lower-casing.
            obj = new OBJSceneNode(_Reader.ReadElementContentAsString(), _TexLoader);
            obj.Position = new Vector3(_Reader.ReadElementContentAsString());
            obj.SetRotation(new Vector3(_Reader.ReadElementContentAsString()));
            obj.Scale = new Vector3(_Reader.ReadElementContentAsString());

            while (_Reader.IsStartElement())
            {
                obj.AddChild(ReadSceneNode());
            }

            _Reader.ReadEndElement();

            return obj;
        }

        //---------------------------------
        // Build World Tree for UI
        //---------------------------------
        private void BuildSceneTree(SceneNode sceneNode, TreeNodeCollection treeNodes)
        {
            TreeNode tn;
            // Enumerating a SceneNode yields its children, so the root itself gets no tree entry.
            foreach (SceneNode sn in sceneNode)
            {
                //---------------------------------
                tn     = new TreeNode(sn.Name);
                tn.Tag = sn;
                // Two-way link: the TreeNode's Tag is read by the timer tick, and the SceneNode's
                // Tag points back to its TreeNode.
                sn.Tag = tn;
                // Children are filled in before the node is added to its parent collection.
                BuildSceneTree(sn, tn.Nodes);
                treeNodes.Add(tn);
            }
        }
    }
}
