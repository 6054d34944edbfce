/*
 * Sets screen brightness through one lazily created Monitor by toggling ISusi pins. Pin 15 is
 * pulled down to frame each sequence, pin 14 gives the direction (up to raise, down to lower), and
 * each down-up pulse on pin 6 moves one level. The constructor steps up to the maximum so the
 * stored level matches the pulses sent, and later writes send only the difference.
 */
using BradaTia.Advantech;

namespace BradaTia.Peripheral.Screen {
    public class Monitor {
        public const int MinBrightlevel = 1;
        public const int MaxBrightlevel = 30;
        private int _Brightlevel = MaxBrightlevel;
        public int Brightness {
            get { return _Brightlevel; }
            set {
                // Values outside 1 to 30 are ignored and the level stays unchanged.
                if (value >= MinBrightlevel && value <= MaxBrightlevel) {
                    // generate light up pulse
                    if (value == _Brightlevel)
                        return;
                    if (value > _Brightlevel) {
                        // light up
                        ISusi.PullDown(15);
                        ISusi.PullUp(14);
                        // One pulse per level gained: going from 10 to 25 sends 15 pulses.
                        for (int i = _Brightlevel; i < value; i++) {
                            ISusi.PullDown(6);
                            ISusi.PullUp(6);
                        }
                        ISusi.PullUp(15);
                    } else if (value < _Brightlevel) {
                        // light down
                        ISusi.PullDown(15);
                        ISusi.PullDown(14);
                        for (int i = value; i < _Brightlevel; i++) {
                            ISusi.PullDown(6);
                            ISusi.PullUp(6);
                        }
                        ISusi.PullUp(15);
                    }
                    // The level is stored only after the pulses are sent, so later writes count
                    // their difference from it.
                    _Brightlevel = value;
                }
            }
        }
        private static Monitor entity = null;
        public static Monitor Entity {
            get {
                if (entity == null)
                    entity = new Monitor();
                return entity;
            }
        }

        private Monitor() {
            // init
            // at the initial stage, the light level is at max (in order to protect the TFT-LCD)
            ISusi.PullDown(15);
            ISusi.PullUp(14);
            // Sends 29 pulses, counting from 1 up to 30, which matches the field's starting value.
            for (int i = 1; i < MaxBrightlevel; i++) { // default _Brightlevel is at max level
                ISusi.PullDown(6);
                ISusi.PullUp(6);
            }
            ISusi.PullUp(15);
        }
    }
}
