/*
 * Serializable data that pairs one correct and one incorrect Calc with a story identifier string.
 * It has no behavior of its own.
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
using EduUtils.Visual.FadeScreen;
using System;
using static EduUtils.Data.Serialized;

[System.Serializable]
public class DwarfsCalcDefinition {

    public Calc goodCalc;

    public Calc badCalc;

    public string storyID;
}
