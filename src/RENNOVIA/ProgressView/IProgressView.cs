using System;

namespace RENNOVIA.ProgressView
{
    /// <summary>
    /// A progress bar.
    /// </summary>
    public interface IProgressView
    {
        /// <summary>
        /// Progress bar is between 0f to 1f.
        /// </summary>
        void updateProgress(float _currentProgress);

        /// <summary>
        /// Set progress bar to the warning state, like using yellow color sprite.
        /// </summary>
        void setWarningStatus(bool _isWarning);
    }
}
