using System;
using System.Collections.Generic;

/// <summary>
/// Progress of one chain of worker requests: one atom per request, each with its own step count.
/// Percent covers every step of the chain; Text is the current request's.
/// </summary>
public class CProgress
{
    public delegate void NotifyEventHandler(CAtom atom);

    /// <summary>
    /// One request's share: a ProgressBar (steps clamped to Count) that tells its owner of each change.
    /// </summary>
    public class CAtom : CWorker.ProgressBar
    {
        private CProgress m_owner;

        private uint m_low;

        private uint m_high;

        public CAtom(CProgress owner, string text, int count)
            : base(text, 0, count)
        {
            m_owner = owner;
            m_high = (uint)count;
        }

        /// <summary>
        /// The percentage of the span set by setBoundaries (the whole atom by default).
        /// </summary>
        public new uint Percent
        {
            set { setStep(this, null, (int)(m_low + (m_high - m_low) * Math.Min(value, 100u) / 100u)); }
        }

        public void setBoundaries(uint low, uint high)
        {
            m_low = low;
            m_high = Math.Max(low, high);
        }

        public static void setStep(CAtom atom, string text, int step)
        {
            if (atom == null)
                return;
            if (text != null)
                atom.Text = text;
            atom.Step = step;
            if (atom.m_owner.Notify != null)
                atom.m_owner.Notify(atom);
        }

        public static void setPercent(CAtom atom, string text, int percent)
        {
            if (atom == null)
                return;
            if (text != null)
                atom.Text = text;
            atom.Percent = (uint)Math.Max(0, percent);
        }
    }

    private List<CAtom> m_atoms = new List<CAtom>();

    private int m_index;

    public NotifyEventHandler Notify { get; set; }

    public void add(string text, int count)
    {
        m_atoms.Add(new CAtom(this, text, count));
    }

    /// <summary>
    /// Finishes the current atom and moves to the next; past the last one Atom is null.
    /// </summary>
    public void jump()
    {
        CAtom atom = Atom;
        if (atom == null)
            return;
        m_index++;
        CAtom.setStep(atom, null, atom.Count);
    }

    public CAtom Atom
    {
        get { return m_index < m_atoms.Count ? m_atoms[m_index] : null; }
    }

    public int Percent
    {
        get
        {
            int total = 0, done = 0;
            foreach (CAtom atom in m_atoms) {
                total += atom.Count;
                done += atom.Step;
            }
            return total == 0 ? 0 : done * 100 / total;
        }
    }

    public string Text
    {
        get
        {
            CAtom atom = Atom;
            if (atom == null && m_atoms.Count > 0)
                atom = m_atoms[m_atoms.Count - 1];
            return atom == null ? null : atom.Text;
        }
    }
}
