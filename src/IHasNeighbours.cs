using System.Collections.Generic;

/** Node which has neighbours */
public interface IHasNeighbours<N> {
	/** Neighbours which can be traversed at the current time */
	IEnumerable<N> Neighbours {get;}
	IEnumerable<N> NeighboursEvent {get;}
	/** All neighbours regardless of if they can be traversed at the moment or not */
	IEnumerable<N> AllNeighbours {get;}
}
