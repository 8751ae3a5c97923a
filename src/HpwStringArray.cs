/*
 * Keeps a growable list of strings in an array that is swapped for a larger copy when full. m_nUB
 * is the index of the last stored element while the array length is the capacity, so GetUpperBound
 * reports the contents and GetSize reports the capacity. Add, SetAtGrow and InsertAt enlarge
 * storage through Grow, which copies only indices 0 to m_nUB.
 */
using System.Windows.Forms;

namespace メールが届いています
{
	public class HpwStringArray
	{
		private int m_nGrowBy;
		/// <summary>
		/// Index of the last used slot; -1 means the list is empty.
		/// </summary>
		private int m_nUB;
		private string[] m_ar;

		public HpwStringArray ()
		{
			this.init ();
		}

		private void init()
		{
			m_nGrowBy=100;
			m_nUB=-1;
			m_ar= new string[m_nGrowBy];
		}

		public void SetSize(int nNewSize)
		{
			SetSize(nNewSize,m_nGrowBy);
		}

		public void SetSize(int nNewSize, int nGrowBy)
		{
			m_nGrowBy=nGrowBy;
			if(m_nGrowBy<1)
			{
				m_nGrowBy=1;
			}
			string [] str1 = new string[nNewSize];
			// Shrinking below the used count drops the tail, and a size of 0 gives -1, an empty
			// list.
			int num = nNewSize-1;
			if(m_nUB > num)
			{
				m_nUB=num;
			}
			for(int i=0 ; i <= m_nUB ; ++i)
			{
				str1[i] = m_ar[i];
			}
			this.m_ar=str1;
		}

		public void Add(string newElement)
		{
			int nUB=m_ar.GetUpperBound(0);
			// Full when the last used index reaches the array end, e.g. 100 slots with m_nUB at 99
			// grows to 200 slots.
			if(m_nUB>=nUB)
			{
				this.Grow(this.m_nGrowBy);
			}
			m_nUB++;
			this.m_ar[m_nUB]=newElement;
		}

		public void SetAtGrow(int nIndex, string newElement)
		{
			int nUB = this.m_ar.GetUpperBound(0);
			if(nIndex > nUB)
			{
				// Grows past the index plus the step: index 150 with 100 slots gives 51+100, so
				// 251 slots, and the skipped slots stay null.
				int nGrowBy = nIndex - nUB;
				nGrowBy = nGrowBy + m_nGrowBy;
				Grow( nGrowBy);
			}
			if(nIndex > m_nUB)
			{
				m_nUB=nIndex;
			}
			this.m_ar[nIndex] = newElement;
		}

		public void InsertAt(int nIndex, string newElement)
		{
			int nUB = m_ar.GetUpperBound(0);
			if(nIndex > m_nUB)
			{
				if(nIndex > nUB)
				{
					Grow( nIndex-nUB + m_nGrowBy );
				}
				m_nUB=nIndex;
			}
			else
			{
				if(m_nUB==nUB)
				{
					Grow( m_nGrowBy );
				}
				// Shifts from the end downwards so no element is overwritten before it has moved.
				for(int i=m_nUB ; i >= nIndex ; --i)
				{
					m_ar[i+1]=m_ar[i];
				}
				m_nUB++;
			}
			this.m_ar[nIndex] = newElement;
		}

		public void RemoveAt(int nIndex)
		{
			// An out-of-range index shows a message and leaves the list unchanged.
			if ( nIndex > m_nUB || nIndex < 0 )
			{
			    MessageBox.Show("Error in CStringArray:RemoveAt"
					+ " nIndex="+nIndex.ToString()
					+ " m_nUB=" + m_nUB.ToString());
			    return ;
			}
			for(int i = nIndex ; i < m_nUB ; ++i)
			{
				m_ar[i] = m_ar[i+1];
			}
			m_nUB--;
		}

		public void RemoveAll()
		{
			init();
		}

		public string GetAt(int nIndex)
		{
			if(nIndex>m_nUB || nIndex<0)
			{
				MessageBox.Show("Error in StringArray:GetAt"
					+ " nIndex="+nIndex.ToString()
					+ " m_nUB=" + m_nUB.ToString());
				return "";
			}

			return m_ar[nIndex];
		}

		public int GetUpperBound()
		{
			return m_nUB;
		}

		public int GetSize()
		{
			return m_ar.GetUpperBound(0)+1;
		}

		private void Grow(int nGrowBy)
		{
			string[] s=new string[m_ar.GetUpperBound(0)+1+nGrowBy];
			for(int i=0 ; i <= m_nUB ; ++i)
			{
				s[i] = m_ar[i];
			}
			this.m_ar=s;
		}

		public void Copy(HpwStringArray aAr)
		{
			RemoveAll();
			// Set after RemoveAll, because RemoveAll resets the step to 100.
			m_nGrowBy = aAr.m_nGrowBy;
			int nUBGetAr = aAr.m_nUB;
			for(int i=0 ; i <= nUBGetAr ; i++)
			{
				Add(aAr.GetAt(i));
			}
		}

		public void Append(HpwStringArray aAr)
		{
			// The bound is read before adding, so appending a list to itself copies its elements
			// once.
			int nUBGetAr = aAr.m_nUB;
			for(int i=0 ; i <= nUBGetAr ; i++)
			{
				Add(aAr.GetAt(i));
			}
		}
	}
}
