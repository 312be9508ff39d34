/*
 * Creates a 2D editing scene and a 3D preview scene when the form loads and routes the form's
 * controls to them. Mouse events on each picture box go to that view's scene; 2D events also carry
 * the snap checkbox and the checked edit-mode radio buttons. Buttons open file dialogs and pass
 * the chosen path to the matching scene's load, save or texture call. Extrude parses the two text
 * boxes and hands the 3D scene to the 2D scene. A timer redraws both scenes on every tick.
 */
using System;
using System.Windows.Forms;

using Lib3D;

namespace Extrude
{
    public partial class Form1 : Form
    {
        private Scene2D _Scene2D;
        private Scene3D _Scene3D;

        public Form1()
        {
            InitializeComponent();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            _Scene2D = new Scene2D(_View2D);
            _Scene3D = new Scene3D(_View3D);

            // Each scene is replaced by its clone, and only the clone is kept. Scene's copy
            // constructor makes the new instance its graphics system's root node.
            _Scene2D = _Scene2D.Clone() as Scene2D;
            _Scene3D = _Scene3D.Clone() as Scene3D;

            // The timer starts only after both scenes exist, because every tick calls Draw on
            // both.
            _Timer.Start();
        }

        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Disposing a scene disposes its GraphicsSystem.
            _Scene2D.Dispose();
            _Scene3D.Dispose();
        }

        private void _SwapWButton_Click(object sender, EventArgs e)
        {
            _Scene2D.SwapWinding();
        }

        private void _ClearButton_Click(object sender, EventArgs e)
        {
            _Scene3D.Clear();
            _Scene2D.Clear();
        }

        private void _LoadBgButton_Click(object sender, EventArgs e)
        {
            // The background load uses the same poly dialog as Load Poly. It passes true instead
            // of false and leaves the 3D scene untouched.
            if (_OpenPolyDialog.ShowDialog() == DialogResult.OK)
            {
                _Scene2D.Load(_OpenPolyDialog.FileName, true);
            }
        }

        private void _LoadPolyButton_Click(object sender, EventArgs e)
        {
            if (_OpenPolyDialog.ShowDialog() == DialogResult.OK)
            {
                // The 3D scene is emptied before a new outline is loaded.
                _Scene3D.Clear();
                _Scene2D.Load(_OpenPolyDialog.FileName, false);
            }
        }

        private void _SavePolyButton_Click(object sender, EventArgs e)
        {
            if (_SavePolyDialog.ShowDialog() == DialogResult.OK)
            {
                _Scene2D.Save(_SavePolyDialog.FileName);
            }
        }

        private void _ExtrudeButton_Click(object sender, EventArgs e)
        {
            // Parsing uses the current culture; text that is not a number, such as an empty box,
            // extrudes nothing.
            double height, scale;
            if (!double.TryParse(_ExtHeightText.Text, out height) || !double.TryParse(_TexScaleText.Text, out scale))
                return;

            // The 2D scene writes its extrusion into the 3D scene it is given.
            _Scene2D.Extrude(_Scene3D, height, scale);
        }

        private void _SaveOBJButton_Click(object sender, EventArgs e)
        {
            if (_SaveOBJDialog.ShowDialog() == DialogResult.OK)
            {
                _Scene3D.Save(_SaveOBJDialog.FileName);
            }
        }

        private void _LoadTexButton_Click(object sender, EventArgs e)
        {
            if (_LoadTexDialog.ShowDialog() == DialogResult.OK)
            {
                _Scene3D.SetTexture(_LoadTexDialog.FileName);
            }
        }

        private void _Timer_Tick(object sender, EventArgs e)
        {
            _Scene2D.Draw();
            _Scene3D.Draw();
        }

        private void _View2D_MouseDown(object sender, MouseEventArgs e)
        {
            // Press events get the snap, add and delete flags. Move events get the snap, camera
            // and move flags. Release events get only the mouse data.
            _Scene2D.MouseDown(e, _SnapCheck.Checked, _AddRadio.Checked, _DeleteRadio.Checked);
        }

        private void _View2D_MouseUp(object sender, MouseEventArgs e)
        {
            _Scene2D.MouseUp(e);
        }

        private void _View2D_MouseMove(object sender, MouseEventArgs e)
        {
            _Scene2D.MouseMove(e, _SnapCheck.Checked, _CameraRadio.Checked, _MoveRadio.Checked);
        }

        private void _View3D_MouseDown(object sender, MouseEventArgs e)
        {
            // The 3D view takes no mode or snap flags, so its mouse handling ignores the edit
            // radio buttons.
            _Scene3D.MouseDown(e);
        }

        private void _View3D_MouseUp(object sender, MouseEventArgs e)
        {
            _Scene3D.MouseUp(e);
        }

        private void _View3D_MouseMove(object sender, MouseEventArgs e)
        {
            _Scene3D.MouseMove(e);
        }
    }
}
