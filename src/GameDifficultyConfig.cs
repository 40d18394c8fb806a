/*
 * Holds the tuning values for one difficulty level: game speed, a movement speed range and a hit
 * speed range, all stored without validation.
 */
using UnityEngine;

public class GameDifficultyConfig {
	
	DifficultyLevel _difficultyLevel;
	float _gameSpeed;
	float _minMovementSpeed;
	float _maxMovementSpeed;
	float _randomMovementSpeed;
	float _minHitSpeed;
	float _maxHitSpeed;
	
	public GameDifficultyConfig()
	{
	}
	
	public GameDifficultyConfig(DifficultyLevel _difficultyLevel, float _gameSpeed, float _minMovementSpeed, float _maxMovementSpeed,
	                            float _minHitSpeed, float _maxHitSpeed)
	{
		this._difficultyLevel = _difficultyLevel;
		this._gameSpeed = _gameSpeed;
		this._minMovementSpeed = _minMovementSpeed;
		this._maxMovementSpeed = _maxMovementSpeed;
		this._minHitSpeed = _minHitSpeed;
		this._maxHitSpeed = _maxHitSpeed;
	}
	
	public DifficultyLevel DifficultyLevel
	{
		get{return _difficultyLevel;}
		set{_difficultyLevel = value;}	
	}
	
	public float GameSpeed
	{
		get{return _gameSpeed;}
		set{_gameSpeed = value;}
	}
	
	public float MinMovementSpeed
	{
		get{return _minMovementSpeed;}
		set{_minMovementSpeed = value;}
	}
	
	public float MaxMovementSpeed
	{
		get{return _maxMovementSpeed;}
		set{_maxMovementSpeed = value;}	
	}
	
	public float RandomMovementSpeed
	{
		// Unity's float Random.Range is inclusive of both bounds and gives a new value on every
		// read. With min 2 and max 4, one read may give 3.17 and the next 2.5; equal bounds always
		// return that bound.
		get{return Random.Range(_minMovementSpeed, _maxMovementSpeed);}	
	}
	
	public float MinHitSpeed
	{
		get{return _minHitSpeed;}
		set{_minHitSpeed = value;}	
	}
	
	public float MaxHitSpeed
	{
		get{return _maxHitSpeed;}
		set{_maxHitSpeed = value;}	
	}
}
