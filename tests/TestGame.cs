using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

//starts games as the title screen does, in a temporary persistentDataPath
public static class TestGame {
	[ModuleInitializer]
	internal static void useTemporaryDataPath() {
		string path = Path.Combine(Path.GetTempPath(), "rails-tests-" + Environment.ProcessId);
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", path);
	}

	//GameStateSingleton.initInstance then, per player, human or AI kind and pawn colour, as SaveGam.playGame does
	public static GameState start(Board.MapType map, params AIPlayer.AIPlayerKind?[] kinds) {
		GameStateSingleton.reset();
		GameState gameState = GameStateSingleton.initInstance(kinds.Length, map);
		for (int i = 0; i < kinds.Length; i++) {
			PlayerInfo player = gameState.playersOrderInfo[i];
			player.isHuman = kinds[i] == null;
			player.aiPlayerKind = kinds[i] ?? AIPlayer.AIPlayerKind.Hard2;
			player.playerPawnColor = (PlayerInfo.PlayerColor)(i + 1);
			player.name = "P" + (i + 1);
		}
		return gameState;
	}

	public static GameState humans(int count, Board.MapType map = Board.MapType.MAP_000_USA) {
		return start(map, new AIPlayer.AIPlayerKind?[count]);
	}
}
