/*
 * Matches a shortcut made of several keys pressed in order with the same modifiers. Each matching
 * key moves an index forward. The keys before the last are marked handled and return false, and
 * only the last returns true. Progress starts over when more than a second passes between keys,
 * when a wrong key or wrong modifiers arrive, or when another of these shortcuts completes in the
 * meantime, which the shared static counter tracks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace LORRIRIA
{
    /// <summary>
    /// A shortcut of several keys pressed one after another with the same modifiers, e.g. Ctrl+D, S.
    /// </summary>
    public class MultiKeyGesture : KeyGesture
    {
        private static readonly TimeSpan MaximumDelay = TimeSpan.FromSeconds(1);
        private readonly Key[] _keys;
        private int _currentKeyIndex;
        private DateTime _lastKeyPress;
        private static int _completedCount; // a completed shortcut ends those its keys began on the way
        private int _completedAtFirstKey;

        public MultiKeyGesture(IEnumerable<Key> keys, ModifierKeys modifiers)
            : base(Key.None, modifiers)
        {
            _keys = keys.ToArray();
        }

        public override bool Matches(object targetElement, InputEventArgs inputEventArgs)
        {
            var args = inputEventArgs as KeyEventArgs;
            if (args == null || args.IsRepeat)
                return false;
            // Keys pressed with Alt arrive as Key.System.
            Key key = args.Key == Key.System ? args.SystemKey : args.Key;
            // Pressing or holding a modifier key alone is ignored, so it does not restart the
            // sequence.
            if (key >= Key.LeftShift && key <= Key.RightAlt || key == Key.LWin || key == Key.RWin)
                return false;

            if (_currentKeyIndex > 0 && (DateTime.Now - _lastKeyPress > MaximumDelay || _completedAtFirstKey != _completedCount))
                _currentKeyIndex = 0;
            // A wrong key is not tried again as a first key: for D, S the presses D, D, S fail,
            // because the second D resets and S is then checked against D.
            if (Keyboard.Modifiers != Modifiers || key != _keys[_currentKeyIndex])
            {
                _currentKeyIndex = 0;
                return false;
            }

            _lastKeyPress = DateTime.Now;
            if (_currentKeyIndex == 0)
                _completedAtFirstKey = _completedCount;
            if (++_currentKeyIndex < _keys.Length)
            {
                // Marking the key handled keeps a partial sequence from reaching other handlers.
                args.Handled = true;
                return false;
            }
            _currentKeyIndex = 0;
            _completedCount++;
            return true;
        }
    }
}
