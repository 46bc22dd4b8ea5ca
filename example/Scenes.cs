/*
 * Fills Engine.scenes with one builder per index, and each builder makes its scene's objects
 * through Make, so they join the scene as they are created. Players, items and the chest are built
 * as prefabs: they stay out of the scene, their scripts do not wake, and the game scene plays with
 * Instantiate copies of them. On an active scene object, AddComponent runs Awake at once, before
 * the fields assigned after it are set. Start waits for the first frame, by which time the whole
 * scene is built.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the four scenes in code, with the objects, tags, components and inspector values that the
/// scripts look up: 0 menu, 1 game, 2 controls, 3 help. No art; positions only keep things apart.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // The menu holds only a ButtonFunctions script; its buttons are reached through the host's
        // click command, which calls a public method by name.
        Engine.scenes[0] = () => Make("Menu").AddComponent<ButtonFunctions>();
        Engine.scenes[1] = Game;
        Engine.scenes[2] = () =>
        {
            Make("Controls").AddComponent<ButtonFunctions>();
            Make("Controls Picture");
        };
        Engine.scenes[3] = () =>
        {
            ButtonFunctions help = Make("Help").AddComponent<ButtonFunctions>();
            help.text = Label("Help Text", "( Page 1 ) \nthe players will get the treasures which is the logical operators(or.and.conditional.biconditional) in the chests.");
            help.rightArrow = Make("Right Arrow");
            // Page 1 starts with only the right arrow shown.
            help.leftArrow = Make("Left Arrow", active: false);
            help.currentPage = 1;
        };
    }

    private static void Game()
    {
        GameRule rule = Make("Game Rule").AddComponent<GameRule>();
        // Each phrase is [first variable, connective, second variable]: p is "the fox is thinking"
        // and q is "the fox is resting".
        rule.phrase1 = new[] { "P", "Implication", "Q" };
        rule.phrase2 = new[] { "P", "Biconditional", "Q" };
        rule.phrase3 = new[] { "Q", "And", "P" };
        rule.phrase4 = new[] { "P", "Or", "Q" };
        rule.phrase5 = new[] { "Q", "Implication", "P" };
        rule.team1ScoreUI = Label("Team 1 Score", "0");
        rule.team2ScoreUI = Label("Team 2 Score", "0");
        rule.phraseTextUI = Label("Phrase", "");
        // The proposition labels start hidden; .gameObject hands GameRule the objects rather than
        // their Text components.
        rule.pProposition = Label("p", "the fox is thinking", active: false).gameObject;
        rule.qProposition = Label("q", "the fox is resting", active: false).gameObject;
        rule.menu = Make("Pause Menu", active: false);
        rule.lastQuesetionButton = Make("Final Question Button", active: false);
        rule.lastQuestions = Make("Final Question", active: false);
        // Children of the hidden Final Question panel are inactive in the hierarchy until it is
        // shown, so searches do not find them or the answer field until then.
        Label("Question", "Write p <-> q in words.", parent: rule.lastQuestions);
        rule.finalAnswer = Make("Answer", parent: rule.lastQuestions).AddComponent<InputField>();
        rule.placeholder = Label("Placeholder", "Enter your answer", parent: rule.lastQuestions);
        rule.winGame = Make("Win Panel", active: false);
        rule.winGameText = Label("Win Text", "", parent: rule.winGame);
        rule.historyText = Label("History", "", parent: rule.winGame);
        rule.winGameButton = Make("Win Button", active: false);
        rule.team1WinLight = Make("Team 1 Win Light", active: false);
        rule.team2WinLight = Make("Team 2 Win Light", active: false);

        // Team 1 is built before Team 2, and each call fills that team's fountain field of the
        // rule through the out argument.
        GameObject[] players = { Team(1, out rule.team1Fountain), Team(2, out rule.team2Fountain) };

        // One item prefab per tag, in this order, from P at index 0 to Biconditional at index 5;
        // the chest gets them as its item array.
        GameObject[] items = new[] { "P", "Q", "And", "Or", "Implication", "Biconditional" }.Select(Item).ToArray();
        rule.chestPrefab = Prefab("Chest", "Chest");
        Chest chest = rule.chestPrefab.AddComponent<Chest>();
        chest.item = items;
        // A prefab points at prefabs only: the chests read nothing of the players but their keys.
        chest.player1Hotkey = players[0].GetComponent<Attack>();
        chest.player2Hotkey = players[1].GetComponent<Attack>();
        // The Animator and the collider are added to the prefab itself, so each copy's condition
        // and chestCollider are redirected to that copy's own parts.
        chest.condition = rule.chestPrefab.AddComponent<Animator>();
        chest.chestCollider = Box(rule.chestPrefab, 1, 1);

        Make("Chest Main", tag: "Chest Main").AddComponent<ChestRandomizer>();
        for (int i = 0; i < 6; i++)
        {
            // Six chests in a row at y 4, from x -5 (i 0) to x 5 (i 5) in steps of 2, numbered 1
            // to 6.
            GameObject made = Object.Instantiate(rule.chestPrefab, new Vector3(i * 2 - 5, 4), Quaternion.identity);
            made.GetComponent<Chest>().chestNumber = i + 1;
        }

        // Two trigger buttons side by side below the field, at x -1 and x 1.
        Box(Make("Red Button", -1, -5, "Red Button"), 1, 1);
        Box(Make("Blue Button", 1, -5, "Blue Button"), 1, 1);
        for (int n = 1; n <= 2; n++)
        {
            // For n 1, Door 1 and its solid collider go to x -2; for n 2, Door 2 goes to x 2; both
            // sit at y -7. This collider is the only non-trigger Box made in this method.
            Make("Door " + n, n * 4 - 6, -7, "Door " + n);
            Box(Make($"Door {n} Collider", n * 4 - 6, -7, $"Door {n} Collider"), 2, 0.5f, trigger: false);
        }
    }

    /// <summary>
    /// The team's health and respawn, its player made from a prefab, its altar and its door.
    /// Returns the player prefab.
    /// </summary>
    private static GameObject Team(int n, out Fountain fountain)
    {
        string team = "Team " + n;
        // A side of -1 mirrors team 1 to the left of x 0 and +1 puts team 2 on the right, so the
        // spawn points land at x -3 and x 3.
        int side = n == 1 ? -1 : 1;

        // Main carries both Healthbar and Spawn; Spawn reads the Healthbar from its own object in
        // Start.
        GameObject main = Make(team + " Main", tag: team + " Main");
        Healthbar healthbar = main.AddComponent<Healthbar>();
        healthbar.team = team;
        Make(team + " Healthbar", side * 6, 6, team + " Healthbar");

        // The player prefab is tagged with the team name, which Spawn uses to find and destroy the
        // live player.
        GameObject player = Player(n, team);
        Spawn spawn = main.AddComponent<Spawn>();
        spawn.playerPrefab = player;
        spawn.spawnPoint = Make(team + " Spawn Point", side * 3, 0).transform;
        spawn.respawnTime = 3;
        // The prefab never joins the scene, so this copy is the team's first player; later copies
        // come from Spawn.
        Object.Instantiate(player, spawn.spawnPoint.position, Quaternion.identity);

        fountain = Make(team + " Fountain", side * 3, -3, team + " Fountain").AddComponent<Fountain>();
        fountain.team = team;
        // Three trigger slots one unit apart around the fountain: for team 1 they sit at x -4, -3
        // and -2, each named and tagged like "Team 1 P1".
        string[] slots = { "P1", "C", "P2" };
        for (int i = 0; i < 3; i++)
        {
            Box(Make($"{team} {slots[i]}", side * 3 + i - 1, -3, $"{team} {slots[i]}"), 0.6f, 0.6f);
        }

        // Door turns off its first collider, the solid one; the trigger after it finds the members.
        Door door = Make(team + " Door", side * 8, 0).AddComponent<Door>();
        door.team = team;
        door.doorSprite = Make(team + " Door Sprite", side * 8, 0, parent: door.gameObject);
        Box(door.gameObject, 0.5f, 2, trigger: false);
        Box(door.gameObject, 1.5f, 2);

        DoorSidesAnimation sides = Make(team + " Door Sides", side * 8, 3).AddComponent<DoorSidesAnimation>();
        sides.team = team;
        sides.sprite = Make(team + " Door Top", side * 8, 3, parent: sides.gameObject);
        // The offset -side*0.5 moves inside half a unit toward the middle of the field (for team
        // 1, from x -8 to -7.5) and moves outside half a unit away from it.
        sides.inside = Box(sides.gameObject, 0.5f, 1, -side * 0.5f);
        sides.outside = Box(sides.gameObject, 0.5f, 1, side * 0.5f);
        return player;
    }

    private static GameObject Player(int n, string team)
    {
        GameObject player = Prefab("Player " + n, team);
        Rigidbody2D body = player.AddComponent<Rigidbody2D>();
        body.drag = 10;
        SpriteRenderer sprite = player.AddComponent<SpriteRenderer>();
        player.AddComponent<Animator>();
        // The player's one collider, and the reach within which DistanceComparer picks items.
        player.AddComponent<CircleCollider2D>();
        Movement2D movement = player.AddComponent<Movement2D>();
        movement.controller = n;
        movement.speed = 20;

        // The weapon is a child at x 0.8 with its own tag, so it moves with the player and,
        // sharing the player's root, never triggers against it.
        GameObject weapon = Make(team + " Weapon", 0.8f, 0, team + " Weapon", player);
        Box(weapon, 1, 1);
        Attack attack = player.AddComponent<Attack>();
        attack.team = team;
        // Player 1 attacks with space and interacts with e; player 2 uses l and k.
        attack.attackKey = n == 1 ? "space" : "l";
        attack.interact = n == 1 ? "e" : "k";
        attack.damage = 25;
        attack.cooldown = 0.3f;
        attack.speed = 5;
        attack.knockback = 5;
        attack.weapon = weapon;
        // These fields point at the prefab's own parts; Instantiate redirects them to each copy's
        // parts.
        attack.rb = body;
        attack.sprite = sprite;
        attack.weaponSprite = weapon.AddComponent<SpriteRenderer>();

        player.AddComponent<Drop>();
        player.AddComponent<DistanceComparer>();
        player.AddComponent<ButtonPress>();
        return player;
    }

    private static GameObject Item(string tag)
    {
        // Each item prefab is named and tagged after its variable or connective, such as "And".
        GameObject item = Prefab(tag, tag);
        item.AddComponent<Pickup>();
        item.AddComponent<Hover>();
        item.AddComponent<ItemForce>().force = 1;
        item.AddComponent<Rigidbody2D>().drag = 10;
        Box(item, 0.5f, 0.5f);
        return item;
    }

    private static GameObject Make(string name, float x = 0, float y = 0, string tag = "Untagged", GameObject parent = null, bool active = true)
    {
        // The constructor registers the object with the engine, so every Make joins the current
        // scene unless it is later marked a prefab or parented under one.
        var gameObject = new GameObject(name) { tag = tag };
        // The parent is set before the position, and the position is in world units because
        // Transform keeps world positions.
        gameObject.transform.parent = parent?.transform;
        gameObject.transform.position = new Vector3(x, y);
        // Components added to an inactive object do not wake until the object is activated and a
        // frame runs.
        gameObject.SetActive(active);
        return gameObject;
    }

    private static GameObject Prefab(string name, string tag)
    {
        GameObject prefab = Make(name, tag: tag);
        // The prefab is marked before any component is added, so AddComponent does not wake its
        // scripts.
        prefab.isPrefab = true;
        return prefab;
    }

    private static Text Label(string name, string text, GameObject parent = null, bool active = true)
    {
        Text label = Make(name, parent: parent, active: active).AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static BoxCollider2D Box(GameObject gameObject, float width, float height, float offsetX = 0, bool trigger = true)
    {
        BoxCollider2D box = gameObject.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        // The offset moves the box only along x; trigger defaults to true, so a solid collider
        // needs trigger: false.
        box.offset = new Vector2(offsetX, 0);
        box.isTrigger = trigger;
        return box;
    }
}
