using SyriRen.Logging;
using System;


namespace SyriRen.Evrotec
{
    /// <summary>
    /// Object used for keeping track of a cameras proc rate by keeping a history
    /// of proc rates in a historical record and computing a proc rate based upon
    /// measurements from a recent time frame.  Much smother, much less susceptible
    /// to error from a player that does things in quantum chunks or receives packets
    /// in dramatic batches rather than a more constant stream.
    /// </summary>
    public class PlDeviceRates
    {
       /// <summary>
        /// Constructor - sets some specified amount of history and sets up the player.
        /// </summary>
        /// <param name="owner"></param>
        public PlDeviceRates( CCamera owner, Int32 s32MaxRatesToSave )
        {
            m_Owner = owner;
            m_s32MaxRatesToSave = s32MaxRatesToSave;
            
            // Create component to control access as multiple threads will be accessing this...
            m_Lock = new object();

            // Initialize history
            m_s32CurrentRateIndex = 0;
            m_s32NumRatesCurrentlyStored = 0;
            m_fRates = new double[s32MaxRatesToSave];
            for ( int i = 0; i < s32MaxRatesToSave; i++ )
            {
                m_fRates[i] = 0 ;
            }
        }

		/// <summary>
		/// Adds a new rate and manages record keeping.
		/// </summary>
		/// <param name="fNewRate"></param>
		public void PushNewRate( double fNewRate )
		{
			lock ( m_Lock ) // bracket
			{
				m_fRates[m_s32CurrentRateIndex] = fNewRate;
				IndexIncr(ref m_s32CurrentRateIndex);
				if ( m_s32NumRatesCurrentlyStored < m_s32MaxRatesToSave )
				{
					m_s32NumRatesCurrentlyStored++;
				}
			} // bracket
		}

		/// <summary>
		/// Gets some stats...
		/// </summary>
		/// <param name="s32NumValuesToGet"> how many values to gather, in:, how many gathered, out.</param>
		/// <param name="fRate_Min">gotten - the minimum of the values gathered.</param>
		/// <param name="fRate_Ave">gotten - the average of the values gathered.</param>
		/// <param name="fRate_Max">gotten - the maximum of the values gathered.</param>
		public		
	
		void  GetRateStats( ref int s32NumValuesToGet, out double fRate_Min, out double fRate_Ave, out double fRate_Max )
		{
			fRate_Min = 999999.9;
			fRate_Max = 0;
			fRate_Ave = 0;
			int s32Index;
			int s32Ndx;
			double fRate;
			lock ( m_Lock ) // bracket
			{
				if ( m_s32NumRatesCurrentlyStored <= 0 )
				{
					s32NumValuesToGet = 0;
					return;
				}
		
				s32Index = m_s32CurrentRateIndex;
				IndexDecr(ref s32Index);

				s32Ndx = 0;
				
				for ( int i = 0; i < s32NumValuesToGet; i++ )
				{
					s32Ndx++;
					fRate = m_fRates[s32Index];
					fRate_Ave = fRate_Ave + fRate;
					if ( fRate < fRate_Min )
					{
						fRate_Min = fRate;
					}
					if ( fRate > fRate_Max )
					{
						fRate_Max = fRate;
					}

					IndexDecr(ref s32Index);
					
					if ( s32Ndx >= m_s32NumRatesCurrentlyStored )
					{
						// There are not enough rate measurements stored away,
						// so short cuircuit the loop and move on.
						break;
					}
				}
				fRate_Ave = fRate_Ave / s32Ndx;
				s32NumValuesToGet = s32Ndx;
			} // bracket
		}

		/// <summary>
		/// Advances a history index, wrapping around to the start.
		/// </summary>
		private void IndexIncr( ref int s32Index )
		{
			s32Index = s32Index + 1;
			if ( s32Index >= m_s32MaxRatesToSave )
			{
				s32Index = 0;
			}
		}

		/// <summary>
		/// Steps a history index back, wrapping around to the end.
		/// </summary>
		private void IndexDecr( ref int s32Index )
		{
			s32Index = s32Index - 1;
			if ( s32Index < 0 )
			{
				s32Index = m_s32MaxRatesToSave - 1;
			}
		}

		public
		
		double[] GetHistoryDump()
		{
			int s32Index;
			double[] fArray;
			double fVal;
			lock ( m_Lock ) // bracket
			{
				if ( m_s32NumRatesCurrentlyStored <= 0 )
				{
					return null;
				}
		
				s32Index = m_s32CurrentRateIndex;
				IndexDecr(ref s32Index); 
		
				fArray = new double[m_s32NumRatesCurrentlyStored];
				int s32Ndx = m_s32NumRatesCurrentlyStored - 1;
				for ( int i = 1; i <= m_s32NumRatesCurrentlyStored; i++ )
				{
					fVal = m_fRates[s32Index];
					fArray[s32Ndx--] = fVal;

					IndexDecr(ref s32Index);
				}
			} // bracket
			return fArray;			
		}


        //=======================================
        // Member variables
        //=======================================
        Int32 m_s32CurrentRateIndex;
        double[] m_fRates;
        Int32 m_s32MaxRatesToSave;
        Int32 m_s32NumRatesCurrentlyStored;
        CCamera m_Owner;
        object m_Lock; // multithreaded, so all data access will bracketed by lock.
    }
}
