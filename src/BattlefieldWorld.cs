using UnityEngine;

/// <summary>
/// The battle grid: the world's cells, each with a block that knows who stands on it.
/// </summary>
public class BattlefieldWorld : World {
	BattleFieldBlock[] blockCache;

	public BattleFieldBlock[] blocks {
		get {
			if (blockCache == null) {
				blockCache = new BattleFieldBlock[cols * rows];
				for (var i = 0; i < blockCache.Length; i++)
					blockCache[i] = new BattleFieldBlock( this, new Location( i % cols, i / cols ) );
			}
			return blockCache;
		}
	}

	/// <summary>
	/// The block of the cell under point, or null off the field.
	/// </summary>
	public T GetBlock<T>( Vector3 point ) where T : BattleFieldBlock {
		var location = GetLocationInWorld( point );
		return Contains( location ) ? blocks[location.GetIndex( cols )] as T : null;
	}
}
