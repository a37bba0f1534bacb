// Stand-in for the Play Games plug-in's namespaces, which the scripts import; its sign-in, leaderboards and achievements are Social.cs.
namespace GooglePlayGames { }
namespace GooglePlayGames.BasicApi { }
