/*
 * Captures one target transform plus integer absolute offsets and float relative factors for a
 * widget's left, right, bottom and top anchors, so they can be stored and later reapplied through
 * the SetUnifiedAnchor overload that takes an AnchorAbsolute. All values are set once in a
 * constructor and exposed read-only. The two array properties build their arrays on first access,
 * in left, right, bottom, top order.
 */
#region Using Directives

using UnityEngine;

#endregion

namespace Planet.Tools.NGUIExtensions
{
    public class AnchorAbsolute
    {
        #region Fields

        private readonly float _bottomRelative;
        private readonly float _leftRelative;
        private readonly float _rightRelative;
        private readonly float _topRelative;
        private int[] _absolute;
        private float[] _relative;

        #endregion

        #region Constructors

        /// <summary>
        /// relative must hold at least four entries in left, right, bottom, top order; a shorter
        /// array throws IndexOutOfRangeException.
        /// </summary>
        public AnchorAbsolute(Transform target, int left, int right, int bottom, int top, float[] relative)
        {
            Left = left;
            Right = right;
            Bottom = bottom;
            Top = top;
            _leftRelative = relative[0];
            _rightRelative = relative[1];
            _bottomRelative = relative[2];
            _topRelative = relative[3];
            Target = target;
        }

        public AnchorAbsolute(UIRect rec, int left, int right, int bottom, int top, float[] relative)
            : this(rec.cachedTransform, left, right, bottom, top, relative)
        {
        }

        /// <summary>
        /// Copies the values from a live NGUI rect, but Target comes from the left anchor alone, so
        /// a different target on any other side is not kept.
        /// </summary>
        public AnchorAbsolute(UIRect rect)
        {
            Left = rect.leftAnchor.absolute;
            Right = rect.rightAnchor.absolute;
            Bottom = rect.bottomAnchor.absolute;
            Top = rect.topAnchor.absolute;
            Target = rect.leftAnchor.target;
            _leftRelative = rect.leftAnchor.relative;
            _rightRelative = rect.rightAnchor.relative;
            _bottomRelative = rect.bottomAnchor.relative;
            _topRelative = rect.topAnchor.relative;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Built once and cached. Writing into the returned array changes what later reads of
        /// Absolute return, but not Left, Right, Bottom or Top.
        /// </summary>
        public int[] Absolute
        {
            get { return _absolute ?? (_absolute = new[] { Left, Right, Bottom, Top }); }
        }

        public int Bottom { get; private set; }

        public int Left { get; private set; }

        public float[] Relative
        {
            get { return _relative ?? (_relative = new[] { _leftRelative, _rightRelative, _bottomRelative, _topRelative }); }
        }

        public int Right { get; private set; }

        public Transform Target { get; private set; }

        public int Top { get; private set; }

        #endregion

        #region Methods

        /// <summary>
        /// A target named Panel with offsets 0,10,0,20 and relatives 0,1,0,1 formats as "Panel -
        /// 0,10,0,20:0,1,0,1"; a missing target prints "null".
        /// </summary>
        public override string ToString()
        {
            var targetName = "null";
            if (Target != null)
            {
                targetName = Target.name;
            }
            return string.Format("{0} - {1},{2},{3},{4}:{5},{6},{7},{8}", targetName, Left, Right, Bottom, Top,
                                 _leftRelative, _rightRelative, _bottomRelative, _topRelative);
        }

        #endregion
    }
}
