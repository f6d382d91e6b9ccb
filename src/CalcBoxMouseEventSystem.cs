/*
 * Mouse-event component whose events report a CalcBox as their target.
 */
using UnityEngine;
using EduUtils.Events;

public class CalcBoxMouseEventSystem : GenericMouseEvent<CalcBox> {

}
