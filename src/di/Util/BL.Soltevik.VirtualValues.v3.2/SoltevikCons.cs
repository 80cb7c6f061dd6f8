using System;
using Motorola.CommonTool.DL.Interface;
namespace BL.Soltevik.Constants
{
    /// <summary>
    /// The PIN rules: a PIN lock fixes the hopset, and a PIN above 0 moves the IDs of the first 20 public groups by 20 a block.
    /// </summary>
    public static class SoltevikCons
    {
        public static int GetHopsetByPin(int pin, IField self)
        {
            int maxHopset = Convert.ToInt32(self.GetField("/root/ER/maxHopset").CPValue);
            return pin % maxHopset + 1;
        }
        public static int GetBlockIndexByPin(int pin, IField self)
        {
            int maxHopset = Convert.ToInt32(self.GetField("/root/ER/maxHopset").CPValue);
            return pin / maxHopset;
        }
    }
}
