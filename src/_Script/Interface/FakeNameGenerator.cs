/*
 * Builds random player names from an optional first part, a required second part and an optional
 * number, or returns a fixed default name.
 */
using UnityEngine;
using System.Collections.Generic;

public class FakeNameGenerator : MonoBehaviour {
	private List<string> UsedComponents = new List<string>();
	/// <summary>
	/// Duplicate entries, such as "A" here and "Noob" below, are picked twice as often.
	/// </summary>
	private static readonly string[] FirstParts = new [] {
		"The",
		"A",
		"Big",
		"Ultimate",
		"Chocolate",
		"Xx",
		"TheOnly",
		"Amz",
		"Amazing",
		"Catapult",
		"Only",
		"_",
		"First",
		"Bad",
		"Best",
		"Worst",
		"Super",
		"Another",
		"A",
		"AA",
		"XX",
		"0",
		"Disco",
		"Mojito",
		"Dr",
		"Gangsta",
		"Thug",
		"Hyper",
		"Cool",
		"Kind",
		"Your",
		"My",
		"Endless"
	};
	private static readonly string[] SecondParts = new [] {
		"Banana",
		"Cake",
		"Donald",
		"President",
		"Pudding",
		"Joker",
		"Noob",
		"Pro",
		"ProGamer",
		"Legolas",
		"Anakin",
		"Sam",
		"Doug",
		"Mike",
		"Jesus",
		"NoobTube",
		"Boss",
		"Strawbery",
		"John",
		"Peter",
		"Noob",
		"Pikachu",
		"Stranger",
		"Random",
		"User",
		"CookieMonster",
		"SuperMan",
		"DarkKnight",
		"Huh",
		"Pseudo",
		"Dino",
		"Dinosaur",
		"Alan",
		"Kitty",
		"Pencil",
		"Cat",
		"Brandon",
		"Survivor",
		"Killer",
		"Jacky",
		"Tuning",
		"Fred",
		"Hobbit",
		"Wolf",
		"Tomato",
		"Shoe",
		"Soldier",
		"Dad",
		"Mom",
		"Mars",
		"Kira",
		"ChuckNorris",
		"Phone",
		"Aaron",
		"Dude",
		"Man",
		"Woman"
	};

	private const string DefaultName = "Anonymous";
	private static float DefaultNameProbability = 20.0f;
	private static float OnePartNameProbability = 45.0f;
	private static float NumberEndingProbability = 30.0f;
	private static float SimpleNumberEndingProbability = 70.0f;

	public static string GetFakeName (){

		// About 20% of calls return the default name outright.
		if (Random.Range (0f,100f) < DefaultNameProbability){
			return DefaultName;
		}

		string firstpart = "";
		string secondpart = "";
		string num = "";

		bool lower = false;

		// A roll above 45, about 55% of the remaining calls, adds a first part; a further roll
		// above 30 lowercases it.
		if (Random.Range (0f, 100f) > OnePartNameProbability) {
			firstpart = FirstParts [Random.Range (0, FirstParts.Length)];
			if (Random.Range (0f, 100f) > 30f) {
				lower = true;
				firstpart = firstpart.ToLower ();
			}
		}

		secondpart += SecondParts [Random.Range (0, SecondParts.Length)];

		// The non-short-circuit | draws this roll every time; a lowercased first part forces the
		// second part lowercase too.
		if (Random.Range(0f, 100f) > 30f | lower)
			secondpart = secondpart.ToLower ();
		
		// 30% of names get a number: 70% of those get 0 to 99, the rest 100 to 99998, since the
		// integer Random.Range excludes its maximum.
		if (Random.Range(0f, 100f) < NumberEndingProbability) {
			if (Random.Range (0f, 100f) < SimpleNumberEndingProbability) {
				num = Random.Range (0, 100).ToString ();
			} else {
				num = Random.Range (100, 99999).ToString ();
			} 
		}
	
		// Example: "Super" lowercased, "Cat" and 42 give "supercat42".
		return (firstpart + secondpart + num);
	}
}
