/*
 * Holds a channel with a list of units and an integer index as plain settable properties, with no
 * validation or change notification; nothing checks that the index lies inside the unit list.
 */
using System;
using System.Windows.Threading;
using System.Collections.Generic;
using System.Windows;
using VelleNix;
using VelleNix.Units;
using VelleNix.Channels;
using MTCommon;

namespace LORRIRIA
{
    public class ChannelUnitPair
    {
        private Channel _channel;
        public Channel Channel
        {
            get { return _channel; }
            set { _channel = value; }
        }

        private List<object> _units;
        public List<object> Units
        {
            get { return _units; }
            set { _units = value; }
        }

        private int _index;
        public int Index
        {
            get { return _index; }
            set { _index = value; }
        }
    }
}
