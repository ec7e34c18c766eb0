using UnityEngine;

public enum GraphDebugMode {
	Areas, /*<Display path parts (see Path.path::AstarPath.targetNodeIndex.area) in different colors*/
	G,	   /*<Display G score values for nodes. G score is the cost of the path from the start up to the node */
	H,	   /*<Display H score values for nodes. H score is the (euclidean) distance to the end of the path */
	F,	   /*<Display F score values for nodes. F score is the sum of G and H, so it is all the distances summed */
	Penalty,	/*<Display penalty values for nodes. \see Pathfinding.Node.penalty */
	Connections,	/*<Display all node connections */
	Tags, /*<Display tags for nodes (as set by graph updates) */
};
