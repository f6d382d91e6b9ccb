/*
 * Groups the references that make up one calculation on screen: two operand sequences, an operator
 * sequence, a numeric answer display, and a flag that marks the correct calculation.
 */
using DG.Tweening;
using EduUtils.Common;
using UnityEngine;
using EduSoft.Json;
using EduUtils.Visual;
using EduUtils.GameUtil.Highlighter;
using EduUtils.Events;
using EduUtils.Sound;
using EduUtils.Data;
using TMPro;
using System;

[Serializable]
public class CalcBox : MonoBehaviour {

    public ObjectSequence _firstTerm;


    public ObjectSequence _secondTerm;


    public ObjectSequenceNumberDisplay _answerTerm;


    public ObjectSequence _operator;


    public bool isGoodCalc;


    private void LateUpdate()
    {
        // When the answer is 9 or less, the second digit object is moved onto the first digit's
        // local position whenever the two differ. This runs after each frame's updates.
        if (_answerTerm.currentNumber <= 9)
        {
            Vector3 firstDigitPosition = _answerTerm.numbers[0].transform.localPosition;
            if (_answerTerm.numbers[1].transform.localPosition != firstDigitPosition)
            {
                _answerTerm.numbers[1].transform.localPosition = firstDigitPosition;
            }
        }
    }
}
