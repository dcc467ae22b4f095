/*
 * Static holder with one public, assignable Environment field that any caller can read or replace.
 */
using System;
using UnityEngine;

public static class AS_SniperKit
{
	public static AS_Environment Environment;
}
