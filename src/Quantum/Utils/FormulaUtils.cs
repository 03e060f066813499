namespace Quantum.Utils
{
    public static class FormulaUtils
    {
        /// <summary>
        /// Maps a value linearly from one range onto another, e.g. 25 in 0..100 onto 1..3 gives 1.5.
        /// An empty input range gives the output minimum.
        /// </summary>
        public static float getConvertedScale(float _inValue, float _inMinValue, float _inMaxValue, float _outMinValue, float _outMaxValue)
        {
            if (_inMaxValue == _inMinValue)
            {
                return _outMinValue;
            }
            return _outMinValue + (_inValue - _inMinValue) * (_outMaxValue - _outMinValue) / (_inMaxValue - _inMinValue);
        }
    }
}
