/// <summary>
/// Holds a fixed-size array of items keyed by store_id, each with a title, an availability flag and
/// an integer value. InitItems must run before any lookup. Find returns the first item whose id
/// matches, or null, and SetItemValue ignores unknown ids.
/// </summary>
public class CSearchableItem
{
	public string store_id;
	public string store_title;
	public bool available;
	public int val;
	
	public CSearchableItem()
	{
		this.store_title = string.Empty;
		this.available = false;
	}
	
	public void Set( string _store_id )
	{
		store_id = _store_id;
	}
	
	public void SetValue( int _val )
	{
		val = _val;
	}
}

public class CSearchableItemStore
{
	public CSearchableItem[] items;
	
	public CSearchableItemStore()
	{
	}
	
	public void InitItems( int max_storage )
	{
		items = new CSearchableItem[max_storage];
		
		for( int i=0; i < max_storage; i++ )
		{
			items[i] = new CSearchableItem();
		}
	}
	
	public CSearchableItem[] GetItems()
	{
		return items;
	}
	
	public CSearchableItem Find( string store_id )
	{
		foreach ( CSearchableItem item in items )
		{
			// Unset ids are null, so Find(null) returns the first item never given an id.
			if( item.store_id == store_id )
			{
				return item;
			}
		}
		
		return null;
	}
	
	public void SetItemValue( string store_id, int val )
	{
		CSearchableItem item = Find( store_id );
		
		if( item == null )
			return;
			
		item.SetValue( val );
	}
	
	public string GetLeaderBoardID( int id )
	{
		return items[id].store_id;
	}
}
