using System;
using System.Collections;
using System.Windows;
using System.Windows.Forms;

namespace Teltatro
{
	/// <summary>
	/// Summary description for SArray.
	/// </summary>
	///<summary>Simil a un Array pero con obxectos Strong</summary>	
	///<remarks>
	///Co mesmo interface e funcionamento que un Harraylist pero con obxectos tipo Strong
	///</remarks>
	[Serializable()]
	public class JStrongArray:System.Collections.IEnumerable
	{
		public long Add(Object Ob) //Garda o obxecto no Array e devolve indice
		{
			// Numbers freed by Remove(long) are reused last-freed first before new numbers are
			// handed out.
			if(m_FreeIdx.Count==0)
			{
				//SI pasa q hai xia elementos emborruñados, poden sobreescribirse se hai 2 elementos
				//ou mas con el mesmo OID, adopcion e convenio de camar@s.
				m_Objects[m_Idx]=Ob;
				// New numbers start at 1 and only grow; a number already taken by Add or Replace
				// is overwritten.
				m_Idx++;
				return (m_Idx-1);
				
			}
			else
			{
				// Keys are stored boxed as long, so lookups must use long, as the int indexer does.
				long AddPos=(long)m_FreeIdx[m_FreeIdx.Count-1];
				m_FreeIdx.RemoveAt(m_FreeIdx.Count-1);//Removemos DSpois de ler
				
				m_Objects[AddPos]=Ob;
				return AddPos;
				
			}
		}

		public void Add(string ObID,Object Ob) //Garda o obxecto no Array e devolve indice
		{
			m_Objects[ObID]=Ob;
		}
	
		public void Remove(long idx)  {
			if(idx<0)
			{throw new Exception("try to Remove At Index<0 In TeltatroGLWindow.RemoveGeoObejet3D");}
			
			m_Objects.Remove(idx);
			// The number is queued for reuse even if nothing was stored under it, but only once.
			if(!m_FreeIdx.Contains(idx)){m_FreeIdx.Add(idx);}
		}

		public void Remove(string ObID)  {
			
			// Missing names throw here, whereas Remove(long) accepts any non-negative number.
			if(m_Objects[ObID]==null){throw new Exception("Can't remove "+ObID+". Object don't exist.");}
			m_Objects.Remove(ObID);
		}

		public void Replace(long idx,Object Ob)//Recibe no taget index o obx a replazar..
		{
			m_Objects[idx]=Ob;
		}

		public void Replace(string ObID,Object Ob)//Recibe no taget index o obx a replazar..
		{
			m_Objects[ObID]=Ob;
		}

		public Object Get(long idx)
		{
			return m_Objects[idx];
		}

		public Object Get(string ObID)
		{
			return m_Objects[ObID];
		
		}

		public Hashtable GetHashtable()
		{
			return m_Objects;
		}

		/// <summary>
		/// Hashtable order is unspecified, so n counts entries in that order, null values included.
		/// </summary>
		public Object GetNth(int n)
		{
			int j=0;
			foreach( DictionaryEntry entry in m_Objects )
			{
				if(j==n){return entry.Value;}
				j++;
			}
			return null;
		}
		
		/// <summary>
		/// Entries holding null are stored but not counted, matching the enumerator.
		/// </summary>
		public int Count  {get{int j=0;
				foreach( DictionaryEntry entry in m_Objects)
                {
					if(entry.Value!=null){j++;}
				}
				return j;}}

		public void Clear()
		{
                ArrayList TmpList=new ArrayList();

                foreach(DictionaryEntry entry in m_Objects)
                { if(entry.Value != null) { TmpList.Add(entry.Key); } }

                foreach(System.Object idx in TmpList)
                {
                    if(idx is string){Remove((string)idx);}
                    else 			  {Remove((long)idx  );}
                }
		}

		public object this[int idx]
		{
			get{return m_Objects[(long)idx];}
			set{m_Objects[(long)idx]=value;}
		}

		public object this[string ObID]
		{
			get{return m_Objects[ObID];}
			set{m_Objects[ObID]=value;}	
		}
		
		public Hashtable m_Objects=new Hashtable();
		private ArrayList m_FreeIdx=new ArrayList();
		private long m_Idx=1;//starts from 1

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			foreach (DictionaryEntry entry in m_Objects)
			{
				//Busca de ObM antes de eliminar ObD provocaba o case do Hashtable co entry.key
				if(entry.Value != null)
				{yield return entry.Value;}
			}
		}

		#endregion
	}
}
