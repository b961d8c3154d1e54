using Planet.Tools;
using Uniject;
using Uniject.Impl;
using UnityEngine;

namespace Planet.Controller.Environment
{
    /// <summary>
    /// The camera at the sky's centre (Sky/SkyCamera) that draws the sky behind the world: it
    /// clears to the sky colour and turns with the player's camera every frame.
    /// </summary>
    public class SkyCameraController : TestableComponent, ISkyCameraController
    {
        [Specify]
        private readonly Camera _camera;

        private ITransform _followCamera;

        public SkyCameraController([Specify(Path = "Sky/SkyCamera")] TestableGameObject obj)
            : base(obj)
        {
        }

        public Color32 BackgroundColor
        {
            get { return _camera.backgroundColor; }
            set { _camera.backgroundColor = value; }
        }

        public Vector3 Position
        {
            get { return Obj.Transform.Position; }
        }

        public void SetActive(bool state)
        {
            Obj.SetActive(state);
        }

        public void SetFollowCamera(ITransform transform)
        {
            _followCamera = transform;
        }

        public override void Update()
        {
            if (_followCamera != null)
                Obj.Transform.Rotation = _followCamera.Rotation;
        }
    }
}
