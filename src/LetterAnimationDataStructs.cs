/*
 * Holds per-letter animation state: a LetterAnimation keeps an ordered list of actions and a list
 * of loop ranges over them, and it moves an action index through that list. Clone makes a
 * per-letter copy. Reset rewinds the index and activates the loops that start at action 0. Each
 * SetNextActionIndex call then advances, repeats or reverses, as the narrowest active loop
 * decides. AddLoop edits the template loop list and keeps it ordered by span width, while the
 * active list holds clones, so counting down repeats never changes the template.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ActionLoopCycle
{
	public ActionLoopCycle( int start, int end )
	{
		m_start_action_idx = start;
		m_end_action_idx = end;
	}

	public ActionLoopCycle Clone()
	{
		return new ActionLoopCycle( m_start_action_idx, m_end_action_idx ) { m_number_of_loops = m_number_of_loops, m_loop_type = m_loop_type };
	}

	public int SpanWidth
	{	
		// Distance from start to end, so a loop over actions 2 to 5 has width 3; loop lists are
		// ordered by this value.
		get { return m_end_action_idx - m_start_action_idx;  }
	}

	public int m_start_action_idx; 
	public int m_end_action_idx;
	/// <summary>
	/// Repeats left, counted down on the active clone; a value of 0 becomes -1 after the first pass
	/// and is clamped there, so it never reaches 0 and the loop repeats indefinitely.
	/// </summary>
	public int m_number_of_loops;
	public LOOP_TYPE m_loop_type;
}

[System.Serializable]
public class LetterAnimation
{		
	public LetterAnimation()
	{
		m_letter_actions = new List<LetterAction>();
	}

	public int ActionIndex
	{
		get { return m_action_index; }
	}

	public int ActionProgress
	{
		get { return m_action_progress; }
	}

	public bool Active
	{
		get { return m_active; }
		set { m_active = value; }
	}

	public LetterAnimation Clone( int letter_idx, int total_letters )
	{
		LetterAnimation new_anim = new LetterAnimation();

		LetterAction last = null;
        // Each clone receives the preceding source action (not its clone) and the current action's
        // offset-from-last flag; the first action gets null and false.
        foreach ( LetterAction action in m_letter_actions )
        {
            new_anim.m_letter_actions.Add(action.Clone( last != null ? last : null,
													last != null ? action.m_offset_from_last : false,
													total_letters, letter_idx ));

			last = action;												

        }

        // Loops are deep-copied so each letter counts its repeats independently.
        new_anim.m_loop_cycles = new List<ActionLoopCycle>();

        foreach ( ActionLoopCycle loop in m_loop_cycles )
        {
            new_anim.m_loop_cycles.Add( loop.Clone() );
        }

        return new_anim;
    }

	public void Reset( float letter_progression )
	{
		this.m_action_index = 0;
		this.m_action_progress = 0;
		this.m_reverse = false;

		// The active list is rebuilt from scratch, dropping counts left from any earlier run.
		m_active_loop_cycles = new List<ActionLoopCycle>();
        if ( m_loop_cycles.Count > 0 )
        {
            UpdateLoopList();
        }

		for (int i = this.m_letter_actions.Count, j = 0; j < i; j++ )
		{
			this.m_letter_actions[j].Reset(j, letter_progression, (j > 0) ? this.m_letter_actions[j - 1] : null );
		}
	}

	public void SetNextActionIndex()
	{
		// permanent action progress
		m_action_progress++;

		// Only the narrowest active cycle is tested; if the index is not at its turning point, the
		// break skips every outer cycle.
		for (int i = 0; i < m_active_loop_cycles.Count; i++)
		{
			ActionLoopCycle cycle = m_active_loop_cycles[i];						
			
			if ( (cycle.m_loop_type == LOOP_TYPE.LOOP_FORWARD && m_action_index == cycle.m_end_action_idx) ||
				(cycle.m_loop_type == LOOP_TYPE.LOOP_REVERSE ) && ((m_reverse && m_action_index == cycle.m_start_action_idx) || (!m_reverse && m_action_index == cycle.m_end_action_idx)) )			
			{
				// A pass counts when a forward loop reaches its end, or when a reverse loop
				// returns to its start while running backwards; for a reverse loop over 1..3, the
				// direction flips at 3, and at 1 one pass is counted and it flips forward again.
				bool is_forward_loop = cycle.m_loop_type == LOOP_TYPE.LOOP_FORWARD || m_reverse;
				if ( is_forward_loop )
					cycle.m_number_of_loops--;

				if ( cycle.m_loop_type == LOOP_TYPE.LOOP_REVERSE )
					m_reverse = !m_reverse;

				if ( is_forward_loop && cycle.m_number_of_loops == 0 )
				{
					// A finished cycle is dropped and the next, wider cycle is tested at the same
					// index, so nested loops that share an end can finish together.
					m_active_loop_cycles.RemoveAt(i);
					i--;
					continue;
				}
				else
				{						
					if ( cycle.m_number_of_loops < 0 )
						cycle.m_number_of_loops = -1;

					// Forward loop over 1..3 with 2 repeats: at 3 the count drops to 1 and the
					// index jumps to 1; next time at 3 it drops to 0, the cycle is removed and the
					// index moves on to 4. A reverse loop keeps the index and only flips
					// direction.
					if ( cycle.m_loop_type == LOOP_TYPE.LOOP_FORWARD )
						m_action_index = cycle.m_start_action_idx;												
		
					return;
				}
			}
			else
			{
				break;
			}						
		}

		m_action_index += m_reverse ? -1 : 1;
		
		// Running past the last action ends the animation and pins the index on the last action.
		if ( m_action_index >= m_letter_actions.Count )
		{
			m_active = false;
			m_action_index = m_letter_actions.Count - 1;
			return;
		}						
		
	}

	/// <summary>
	/// Clones each template loop starting at the current action and inserts it before the first
	/// wider active cycle, skipping one whose start and end match an active cycle.
	/// </summary>
	public void UpdateLoopList()
	{
        foreach ( ActionLoopCycle cycle in m_loop_cycles )
        {
            if ( cycle.m_start_action_idx == m_action_index )
            {
                int cycle_width = cycle.SpanWidth;
                int i = 0;
                foreach ( ActionLoopCycle active_cycle in m_active_loop_cycles )
				{
					if ( cycle.m_start_action_idx == active_cycle.m_start_action_idx && 
						cycle.m_end_action_idx == active_cycle.m_end_action_idx )
					{
						i = -1;
						break;
					}
						
                    if ( cycle_width < active_cycle.SpanWidth ) 
                    {
						break;
					}

					i++;
				}

				if ( i >= 0 )
					m_active_loop_cycles.Insert( i, cycle.Clone() );
            }
        }
    }

	/// <summary>
	/// With 2..5 present, crossing ranges 1..3 and 3..7 are refused while 3..4 and 2..7 are
	/// accepted; a matching range flips its type when change_type is set, otherwise it gains one
	/// repeat.
	/// </summary>
	public void AddLoop( int start_idx, int end_idx, bool change_type )
	{
		bool add = true;
		
		int index_to_insert = 0;
		if ( end_idx >= start_idx && start_idx >= 0 && start_idx < m_letter_actions.Count && end_idx >= 0 && end_idx < m_letter_actions.Count )
		{
			int new_span_width = end_idx - start_idx;

			int i = 1;
			foreach ( ActionLoopCycle cycle in m_loop_cycles )
			{
				if ( start_idx < cycle.m_start_action_idx && end_idx > cycle.m_start_action_idx && end_idx < cycle.m_end_action_idx ||
					end_idx > cycle.m_end_action_idx && start_idx > cycle.m_start_action_idx && start_idx < cycle.m_end_action_idx )
				{
					add = false;
					break;
				}

				if ( start_idx == cycle.m_start_action_idx && end_idx == cycle.m_end_action_idx )
				{
					add = false;
					if ( change_type )
					{
						cycle.m_loop_type = cycle.m_loop_type == LOOP_TYPE.LOOP_FORWARD ? LOOP_TYPE.LOOP_REVERSE : LOOP_TYPE.LOOP_FORWARD;
					}
					else
						cycle.m_number_of_loops++;
					
					break;
				}

				// i is one past the current cycle, so the new loop lands after the last cycle
				// whose width is not greater.
				if ( new_span_width >= cycle.SpanWidth )
				{
					index_to_insert = i;
				}

				i++;
			}
		}
		else
		{
			add = false;
		}

		if ( add )
		{			
			m_loop_cycles.Insert( index_to_insert, new ActionLoopCycle( start_idx, end_idx ) );
		}
	}

	[HideInInspector]
	public List<ActionLoopCycle> m_active_loop_cycles;
    private int m_action_index;
    [HideInInspector]
    public bool m_reverse;
    /// <summary>
    /// Counts every step, including repeats and reversals; looping never reduces it.
    /// </summary>
    private int m_action_progress;
    private bool m_active;    

	public List<LetterAction> m_letter_actions = new List<LetterAction>();	
    public List<ActionLoopCycle> m_loop_cycles = new List<ActionLoopCycle>();
}

public class TextSizeData
{
	public float x_min;
    public float x_max;
    public float y_min;
    public float y_max;
    public float text_width;
    public float text_height;
}
