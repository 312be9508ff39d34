/*
 * Shared base for the 2D and 3D scenes. Each scene either builds a new GraphicsSystem around a
 * view control or copies an existing scene. Both paths make the scene its graphics system's root
 * node, call the subclass camera setup, and reset mouse state. Disposing a scene disposes the
 * graphics system.
 */
using System;
using System.Windows.Forms;

using Lib3D;

namespace Extrude
{
    public abstract class Scene : SceneNode, IDisposable
    {
        public Scene(Scene scene)
            : base(scene)
        {
            GraphicsSystem.RootNode = this;

            // The abstract override runs before the subclass constructor body, so it cannot rely
            // on fields that body sets.
            InitializeCamera();

            Button = MouseButtons.None;
            MouseLast = new Vector2();
        }

        public Scene(Control viewControl)
            : base(new GraphicsSystem(viewControl))
        {
            GraphicsSystem.RootNode = this;
            GraphicsSystem.ClearColor = new Vector4(0.6, 0.6, 0.5, 1.0);

            InitializeCamera();

            Button = MouseButtons.None;
            MouseLast = new Vector2();
        }

        protected Camera Camera
        {
            get { return GraphicsSystem.Camera; }
        }

        protected Control ViewControl
        {
            get { return GraphicsSystem.ViewControl; }
        }

        protected MouseButtons Button { get; set; }
        
        protected Vector2 MouseLast { get; set; }

        public virtual void Dispose()
        {
            GraphicsSystem.Dispose();
        }

        public abstract void Clear();
        
        protected abstract void InitializeCamera();
        
        public abstract void Draw();
    }
}
