namespace PianoCompanion.Controls
{
    public partial class VCPiano
    {
        /// <summary>Puts each finger number over the key of the scale note it plays (0 = the lowest root shown, counting up).</summary>
        protected void ShowFingers(int[] notes, int[] fingers)
        {
            if (this.keys == null || this._shownScale == null || notes == null || fingers == null) return;
            var formula = this._shownScale.GetScaleFormula(0, 0);
            var root = this.keys.Find(k => k.Enabled && (int)k.Tag % 12 == formula[0] % 12);
            if (root == null) return;
            for (int i = 0; i < notes.Length && i < fingers.Length; i++)
            {
                var key = this.keys.Find(k => (int)k.Tag == (int)root.Tag - formula[0] + formula[notes[i] % formula.Length]);
                if (key != null) this.AddCircleForFinger(key, fingers[i], notes[i] % (formula.Length - 1) == 0);
            }
        }
    }
}
