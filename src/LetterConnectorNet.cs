/*
 * Mirrors the opponent's swipe on a local letter grid. SetTempAnswer takes a partial word, finds
 * the letter item whose sprite name matches its last character and passes it to DrawLine. DrawLine
 * extends or backtracks the selected path and draws a Bezier line through it. ValidateAnswer
 * checks a finished word against _levelData answers, tracks a streak, forwards the word as final
 * to levelController.setNetAnswer, then plays the line effect and resets. Letters are identified
 * by sprite name, and selection state is kept in object tags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LetterConnectorNet : LetterConnector
{
    public LetterConnectorNet()
    {

    }

	public override void DrawLine(GameObject obj, Vector3 lastPos)
	{
		if (wordsImage != null) {
			if (obj != null) {
				// Only letters tagged "Letter" are appended; retagging them stops a letter from
				// entering the path twice.
				if (obj.tag == "Letter") {
					currSelected.Append(obj.transform.parent.GetComponent<Image> ().sprite.name);
					wordsImage.Add (obj);
					obj.tag = "LetterSelected";
				}

				// Reaching the letter before the last one in the path means the swipe doubled back, so
				// the last letter is dropped and marked selectable again.
				if (wordsImage.Count > 1 && obj == wordsImage [wordsImage.Count - 2]) {
					currSelected.Remove (currSelected.Length - 1, 1);
					wordsImage [wordsImage.Count - 1].tag = "Letter";
					wordsImage.RemoveAt (wordsImage.Count - 1);
				}
			}

			Vector3[] newPath = new Vector3[wordsImage.Count];
			for (int j = 0; j < wordsImage.Count; j++) {
				newPath [j] = wordsImage [j].transform.position;
			}

			// A line needs at least two points, so a one-letter path draws nothing.
			if (newPath.Length > 1) {
				LineRenderer line = wordGrid.GetComponent<LineRenderer> ();
				Bezier bezier = new Bezier (line, 20);
				line.widthMultiplier = 0.2f;
				line.startColor = UITools.GetColorFromStr("#FFFFFF", 0.9f);
				line.endColor = UITools.GetColorFromStr("#FFFFFF", 0.7f);
				line.material.color = Color.white;
				bezier.DrawPathHelper (newPath);
			}
		}
	}

	public override void SetTempAnswer (string answer)
	{
        if (!string.IsNullOrEmpty(answer))
        {
            DebugConfig.DebugLog(answer[answer.Length - 1].ToString());
            GameObject tempLetter = null;
            // The first item whose sprite name matches wins, so with repeated letters the first
            // match is used; with no match tempLetter stays null and DrawLine only redraws the
            // current path.
            foreach (LetterPointItem letteritem in wordGrid.letterItem)
            {
                if (letteritem.image.sprite.name == answer[answer.Length - 1].ToString())
                {
                    tempLetter = letteritem.transform.GetChild(0).gameObject;
                    break;
                }
            }

            DrawLine(tempLetter, Vector3.zero);
        }
        else
        {
            ValidateAnswer(answer);
        }
	}

	public override void shuffle()
	{
		base.shuffle ();
		// After the base shuffle, the grid and each letter item are set back to zero rotation.
		wordGrid.transform.localEulerAngles = new Vector3 (0, 0, 0);
		foreach (LetterPointItem letterItem in wordGrid.letterItem) {
			letterItem.transform.localEulerAngles = new Vector3 (0, 0, 0);
		}
	}

	public override void generateAnswer (string answer, bool temp = true)
	{
        levelController.setNetAnswer(answer, temp);
	}

	public override void ValidateAnswer (string answer)
	{
		Color lightColor;//光芒大小颜色
		Color lineColor;//线条颜色

		int ansIndex = 0;
		if (Array.IndexOf (_levelData.answers, answer) >= 0) {	
			if (!alreadyAnswers.Contains (answer)) {

				alreadyAnswers.Add (answer);
				ansIndex = Array.IndexOf (_levelData.answers, answer);
				lightColor = UITools.GetColorFromStr("#37DC00", 1);
				lineColor = UITools.GetColorFromStr("#B7FF00", 1);
				correctTimes++;
				AnimationManager.Instance.PlayCorrectTimes (correctTimes);
			} else {
				AnimationManager.Instance.PlayRemind ("You've found this word already.");
				lightColor = UITools.GetColorFromStr("#00BAE1", 1);
				lineColor = UITools.GetColorFromStr("#00FAD0", 1);
				correctTimes = 0;
			}
		} else {
			if (answer.Length > 1) {	
				correctTimes = 0;
			}
			lightColor = UITools.GetColorFromStr("#E10014", 1);
			lineColor = UITools.GetColorFromStr("#FF3287", 1);
		}

		// Passing false marks the word as final, so setNetAnswer shows it in the answer displayer
		// instead of hiding the opponent's stars.
		generateAnswer(answer,false);
		StartCoroutine(SetLine(lightColor,lineColor));
		ResetData();
	}
}
