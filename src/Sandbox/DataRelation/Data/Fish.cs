/*
 * A transient fish item that is excluded from save and load and holds one color attribute. Its
 * "color" key is registered as the attribute shared in multiplayer.
 */
using System.Collections.Generic;
using Quantum.Core.Data.Transient;
using UnityEngine;

namespace Sandbox.DataRelation.Data
{
    public class Fish : Transient<Fish>
    {
        public override bool skipSaveLoad => true;

        protected override void setup()
        {
            base.setup();

            setMultiplayerAttributeKeys(new List<string>
            {
                "color"
            });
        }
        
        public Color getColor()
        {
            // The key must match the one registered in setup and written by setColor.
            return getAttribute<Color>("color");
        }

        public void setColor(Color _color)
        {
            setAttribute("color", _color);
        }
    }
}
