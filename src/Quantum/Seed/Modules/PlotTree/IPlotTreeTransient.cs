/*
 * Internal ITransient contract for per-key plot status, integer variables, active action names and
 * a finished flag.
 */
using System;
using System.Collections.Generic;
using Quantum;
using Quantum.Core.Data;
using Quantum.Core.Data.Transient;

namespace Quantum.Seed.Modules.PlotTree
{
    internal interface IPlotTreeTransient:ITransient
    {
        /// <summary>
        /// Status goes in as an int but getStatus returns EPlotStatus, so callers convert between
        /// the enum and its integer value.
        /// </summary>
        void setKeyStatus( string _key, int _enumPlotStatus );

        EPlotStatus getStatus( string _key );

        List<String> getActiveKeys();
        List<String> getCompletedKeys();
        List<String> getClaimedKeys();

        /// <summary>
        /// Unlike IPlotTreeSystem's variable methods, these take no _params list.
        /// </summary>
        void setVariable( string _variable, int _value );
        void increaseVariable( string _variable, int _value );

        int getVariable( string _variable );

        void removeVariable( string _variable );

        void clearVariables();

        void addActiveAction( string _actionName );
        bool isActionActive( string _actionName );
        void clearActiveActions();
        
        void setFinished( bool _finished );
        bool isFinished();
    }
}
