/*
 * Holds the currently selected panel number, which starts at 1, in a lazily created singleton
 * reached through Entity. It tells OnPanelChanged subscribers when the number changes.
 */
namespace Dalrafen.Libs
{
    /// <summary>
    /// 妀蛌揭燴笭狟
    /// </summary>
    /// <param name="panelNumber"></param>
    public delegate void OnPanelChangedEventHandler(int panelNumber);

    /// <summary>
    /// 陔湔妀蛌笭辦
    /// </summary>
    public class PanelChanger
    {
        /// <summary>
        /// 妀蛌揭燴脤純
        /// </summary>
        public event OnPanelChangedEventHandler OnPanelChanged;

        /// <summary>
        /// 絳啜腔燴袨傖
        /// </summary>
        public int PanelNumber
        {
            get { return panelNumber; }
            set {
                // The handler runs before the field is updated, so inside the callback PanelNumber
                // still returns the old number; assigning the same number raises nothing.
                if (value != panelNumber && OnPanelChanged!=null) OnPanelChanged(value);
                panelNumber = value;
            }
        }

        /// <summary>
        /// 陔湔妀蛌笭辦
        /// </summary>
        public static PanelChanger Entity
        {
            get
            {
                if (entity == null) entity = new PanelChanger();
                return entity;
            }
        }

        private int panelNumber = 1;

        private PanelChanger() { }

        private static PanelChanger entity = null;
    }
}
