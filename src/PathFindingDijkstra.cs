using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Undirected weighted graph over node indices 0..maxNodes-1. An edge with a negative distance
/// counts as disconnected and is skipped during search.
/// </summary>
public class PathFindingDijkstra {
	
	public class NodeDistance {
		public int node;
		public float distance;
		
		public NodeDistance(int node, float distance) {
			this.node = node;
			this.distance = distance;
		}
	}
	
	//Just for general use
	public int status;
	
	int maxNodes;
	List<NodeDistance>[] graph;
	float[] computeDistances;
	int[] computePrev;
	int targetNode=-1;
	
	public PathFindingDijkstra(int nodes) {
		maxNodes = nodes;
	}
	
	/// <summary>
	/// ConnectNodes needs this to run first, because the graph array is only allocated here. On
	/// reuse, existing edges are kept but set to -1, so ConnectNodes can bring them back with a new
	/// distance.
	/// </summary>
	public void Clear() 
	{
		if (graph == null) 
			graph = new List<NodeDistance>[maxNodes];
		else {
			//We could just redo graph again - but presumably it's more effecient to
			//leave it allocated and set all distances to -1
			for (int i=0; i<graph.Length; i++) 
				if (graph[i] != null) {
					for (int j=0; j<graph[i].Count; j++) {
						graph[i][j].distance = -1;
					}
				}
		}
	}
	
	/// ConnectNodes: sets the distance between the two nodes (in both directions)
	public void ConnectNodes(int node1, int node2, float distance) 
	{
		if (node1 >= maxNodes || node1 < 0) {
			Debug.LogError("Node1: " + node1 + " out of range [0," + maxNodes + "]");
			return;
		}
		if (node2 >= maxNodes || node2 < 0) {
			Debug.LogError("Node2: " + node2 + " out of range [0," + maxNodes + "]");
			return;			
		}
		
		//Create if required
		if (graph[node1] == null) 
			graph[node1] = new List<NodeDistance>();
		if (graph[node2] == null) 
			graph[node2] = new List<NodeDistance>();
		
		//determine if opposite edge already exists and update
		for (int i=0; i<graph[node1].Count; i++)
			if (graph[node1][i].node == node2) {
				//Update if less - only if already connected
				if (graph[node1][i].distance < 0 || distance < graph[node1][i].distance) {
					graph[node1][i].distance = distance;
					//find and update the other one too
					graph[node2].Find(a=>(a.node == node1)).distance = distance;
					return;
				}				
				
				break;
			}
		
		graph[node1].Add(new NodeDistance(node2, distance));
		graph[node2].Add(new NodeDistance(node1, distance));
	}
	
	
	/// ComputeFromAllToTarget: This computes the shortest path from the target to all nodes
	/// After calling this, use GetShortestPathFrom(nodeNumber) to construct the shortest path anywhere
	/// If limit is > 0 - we also only compute for paths that are at most "limit" total distance long (the accumulated distance)
	public void ComputeFromAllToTarget(int nodeNumber, float limit) 
	{
		targetNode = nodeNumber;
		if (computeDistances == null) 
			computeDistances = new float[maxNodes];
		if (computePrev == null)
			computePrev = new int[maxNodes];
		
		//Init -1 
		for (int i=0; i< maxNodes; i++) {
			computeDistances[i] = -1;
			computePrev[i] = -1;
		}
		
		Queue<NodeDistance> queue = new Queue<NodeDistance>();
		
		computeDistances[targetNode] = 0;
		queue.Enqueue(new NodeDistance(targetNode, computeDistances[targetNode]));
		
		while (queue.Count > 0) {
			NodeDistance nd = queue.Dequeue();
			if (graph[nd.node] == null) {
				Country country = World.instance.countries[nd.node];
				string countryid = "NULL";
				if (country!=null) countryid = country.id;
				Debug.LogError("Graph is null at node: " + nd.node + "  = " + countryid +  " are we initialised?");
			}
			else {
				for (int i=0; i<graph[nd.node].Count; i++) {				
					NodeDistance fwd = graph[nd.node][i];
					
					//not connected
					if (fwd.distance < 0) 
						continue;
					
					//accumulating
					float accum = computeDistances[nd.node] + fwd.distance;
					
					if (computeDistances[fwd.node] < 0 || (accum < computeDistances[fwd.node])) {
						if (accum<= limit || limit <=0) {
							//We are updating node fwd not the one from the nd distance
							computeDistances[fwd.node] = accum;
							computePrev[fwd.node] = nd.node;
							
							queue.Enqueue(new NodeDistance(fwd.node,accum));
						}
					}
				}
			}
		}
	}
	
	
	/// Just gets a list populated with path - complete
	public List<NodeDistance> GetShortestPathFrom(int from) 
	{
		List<NodeDistance> result = new List<NodeDistance>();
		
		result.Add(new NodeDistance(from,  computeDistances[from]));
		
		int nextFrom = from;
		int count = 0;
		
		while (nextFrom != targetNode) { 
			nextFrom = computePrev[nextFrom];

			if (nextFrom == -1) 
				return null;  //NO shortest path - probably disconnected
			
			if (count++ > 100) {
				Debug.LogError("Somehow took 100 paces on path");
				return null;
			}
			
			result.Add(new NodeDistance(nextFrom, computeDistances[nextFrom]));
		}
		
		return result;		
	}
}
