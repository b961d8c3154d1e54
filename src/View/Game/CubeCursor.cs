/*
 * Draws a cube outline around a block and, while breaking, cycles the break material's texture
 * offset through atlas frames on a timer. A System.Timers.Timer raises Elapsed off the main
 * thread, so each tick only reads the next atlas rect and hands the material change to the thread
 * controller for the main thread. _x is the frame counter shared by Show, Hide and the tick
 * handler.
 */
namespace Planet.View.Game
{
	using System.Timers;
	using Controller;
	using Enums.Thread;
	using Model.Atlas;
	using Uniject;
	using Uniject.Impl;
	using UnityEngine;

	public class CubeCursor : TestableComponent, ICubeCursor
	{
		#region Constructors and Destructors

		public CubeCursor([Resource("Prefabs/Map/CubeCursor")] TestableGameObject obj, IAtlasResources atlasResources, IThreadController threadController) : base(obj)
		{
			_atlasResources = atlasResources;
			_threadController = threadController;

			_breakCursorMaterial = Resources.Load("Materials/Cursor/BreakCursor", typeof(Material)) as Material;
			_cubeCursorMaterial = Resources.Load("Materials/Cursor/CubeCursor", typeof(Material)) as Material;

			_timer.Elapsed += TimerElapsed;
		}

		#endregion

		#region Public Methods

		public void Hide()
		{
			Enabled = false;
			Stop();
			_x = 0;
		}

		public void Show(bool @break, float breakTime)
		{
			Enabled = true;

			if (@break)
			{
				Stop();
				_x = 0;

				_meshRenderer.sharedMaterial = _breakCursorMaterial;
				Rect rect = _atlasResources.GetTextureRect("break_" + _x++);
				_meshRenderer.sharedMaterial.mainTextureOffset = new Vector2(rect.xMin, rect.yMin);
				Start(breakTime / SpriteCount);
			}
			else
			{
				_meshRenderer.sharedMaterial = _cubeCursorMaterial;
			}
		}

		public void SetLocalScale(Vector3 localScale)
		{
			Obj.Transform.LocalScale = localScale;
		}

		public void SetPosition(Vector3 position)
		{
			Obj.Transform.Position = position;
		}

		#endregion

		#region Methods

		private void Start(float time)
		{
			// Timer intervals are in milliseconds, while time is in seconds.
			_timer.Interval = time * 1000;
			_timer.Start();
		}

		private void Stop()
		{
			_timer.Stop();
		}

		/// <summary>
		/// After frame 9 is read, _x is 10, which exceeds SpriteCount - 1 and resets to 0. The
		/// frames therefore loop until Stop or Hide is called.
		/// </summary>
		private void TimerElapsed(object sender, ElapsedEventArgs e)
		{
			Rect rect = _atlasResources.GetTextureRect("break_" + _x++);
			_threadController.AddTaskToMainThread(
				() =>
				{
					_meshRenderer.sharedMaterial.mainTextureOffset = new Vector2(rect.xMin, rect.yMin);
					if (_x > SpriteCount - 1)
					{
						_x = 0;
					}
				},
				false,
				TaskType.Default);
		}

		#endregion

		#region Constants

		private const int SpriteCount = 10;

		#endregion

		#region Fields

		private readonly Material _breakCursorMaterial;

		private readonly Material _cubeCursorMaterial;

		[Specify("")]
		private MeshRenderer _meshRenderer = null;

		private readonly Timer _timer = new Timer();

		private readonly IThreadController _threadController;

		private int _x;
		private readonly IAtlasResources _atlasResources;

		#endregion
	}
}
