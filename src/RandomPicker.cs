using System;
using System.Collections.Generic;

public class RandomPicker<T> {
	
	//If you first line up all the weights and add them together, you get the totalWeight.
	//Then you select a random number according to FloatRand function. For example, if your random number generator 
	//gives you 0.5f, this means that you want a symbol matching as if your total weight were 0f..1f. Now, you take away symbol 
	//weights in order of lining up until the remaining symbol weight goes below 0 - then you have your symbol.
	
	float totalWeight = 0;
	
	public List<T> objects = new List<T>();
	public List<float> weights = new List<float>();
	
	public void Add(T ob, float weight) {
		
		totalWeight += weight;
		objects.Add(ob);
		weights.Add(weight);
	}
	
	/// <summary>
	/// The returned object is the first one whose running weight covers rand. For example, with
	/// weights 1 and 3 (total 4), rand 2.5 skips the first (2.5 &gt; 1), leaving 1.5, which is
	/// &lt;= 3, so the second is picked.
	/// </summary>
	public T Pick() {
		
		float rand = ModelUtils.FloatRand(0, totalWeight);
		
		int i=0;
		while (i < weights.Count)  {
			if (rand <= weights[i]) 
				return objects[i];
			
			rand -= weights[i];
			i++;
		}
		
		return objects[i];
	}
}
