using UnityEngine;
using System;

[Serializable]
public enum GradeType {damage, health}

[Serializable]
public enum BulletType {Parabolic, Sky}

[Serializable]
public enum Speed {fast, slow, average}

[Serializable]
public enum LevelState {Complite, Avalable, NA}

[Serializable]
public enum UpgradeType {Health, Damage}
