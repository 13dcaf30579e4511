/*
 * A tutorial task is an ordered list of steps that the proxy indexes.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialTaskVO : List<TutorialStepVO> {
	public TutorialTaskVO() : base() {}
}
