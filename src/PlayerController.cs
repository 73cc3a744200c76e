/*
 * Drives one of two local players, selected by playerNum. Each Update it moves the
 * CharacterController from that player's input, handles the attack, weapon-switch, defense and
 * menu keys, and then applies gravity. Bullets, monsters, swords and falls all cause damage
 * through playerTakingDamage. At zero health a coroutine awards killPoints to the opponent, waits
 * three seconds and respawns the player. Health changes are reported to UIChange.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Set in init, so when two players exist it holds whichever one ran init last.
    /// </summary>
    public static PlayerController instance { get; private set; }
    Rigidbody rg;
    Animator animator;
    private CharacterController characterController;
    float health;
    [SerializeField]
    float maxHealth;
    [SerializeField]
    int playerNum;
    /// <summary>
    /// Read by Bullet: while this is true, incoming bullets are destroyed without dealing damage.
    /// </summary>
    public bool playerIsDefense;
    [SerializeField]
    float playerStamina;
    public Weapon.WeaponType playerInMainHand;
    public bool canAttack;
    /// <summary>
    /// True for 0.05 s after a melee swing; Sword deals damage only while its owner's flag is set.
    /// </summary>
    public bool playerIsAttack;
    [SerializeField]
    float fireCD;
    float lastFire;
    [SerializeField]
    float moveSpeed;
    bool playerIsDead;
    [SerializeField]
    List<Transform> respawnPoints;
    [SerializeField]
    List<GameObject> weaponObject;
    [SerializeField]
    int killPoints;
    [SerializeField]
    GameObject menu;
    bool playerOpenMenu = false;
    [SerializeField]
    GameObject firePosPlayer1;
    [SerializeField]
    GameObject firePosPlayer2;
    [SerializeField]
    Transform checkPos;
    [SerializeField]
    LayerMask Ground;
    [SerializeField]
    float checkRad;
    [SerializeField]
    float maxCheckDis;
    [SerializeField]
    float Gravity;
    Vector3 Velocity;
    
    private void Start()
    {
        init();
    }

    // Update is called once per frame
    void Update()
    {
        onPlayerMove();
        playerPressKey();
        playerIsDefenseJudge();
        gravitySystem();
        
    }

    public void init()
    {
        instance = this;
        characterController = GetComponent<CharacterController>();
        animator = GetComponent<Animator>();
        // Player 1 spawns at respawnPoints[0] and any other playerNum uses respawnPoints[1], so
        // the list needs two entries.
        if (playerNum == 1) transform.position = respawnPoints[0].transform.position;
        else transform.position = respawnPoints[1].transform.position;
        playerIsDefense = false;
        health = maxHealth;
        playerInMainHand = Weapon.WeaponType.GUN;
        playerIsAttack = false;
        playerIsAttack = false;
        playerIsDead = false;
        canAttack = true;
        playerOpenMenu = false;
    }
    void choosePlayer(int num)
    {
        playerNum = num;
    }
    void onPlayerMove()
    {
        if (playerIsDead) return;
        if (playerNum == 1)
        {
            Vector2 playerOneMoveNormalize = InputSystem.instance.getPlayerOne_Move_Normalize();
             // Both input axes are negated: an input of (1, 0) moves along (-1, 0, 0) at moveSpeed
             // units per second.
             Vector3 move= new Vector3(-playerOneMoveNormalize.x, 0, -playerOneMoveNormalize.y);
            characterController.Move(move*moveSpeed* Time.deltaTime);
        }
        else
        {
            Vector2 playerTwoMoveNormalize = InputSystem.instance.getPlayerTow_Move_Normalize();
            Vector3 move = new Vector3(-playerTwoMoveNormalize.x, 0, -playerTwoMoveNormalize.y);
            // Only player two's movement is scaled by trapedSpeed, which defaults to 1.
            characterController.Move(move * moveSpeed * Time.deltaTime*trapedSpeed);

        }
    }
    public void playerTakingDamage(float damage)
    {
        // Hits on a dead player are ignored, so each death is processed once until respawn clears
        // the flag.
        if (playerIsDead) return;
        health -= damage;
        UIChange.instance.playerDamagedChange(playerNum, health, maxHealth);

            if (health <= 0)
            {
                onPlayerDied();
                playerIsDead = true;
            }
        
    }
    public void healPlayer(float num)
    {
        if (health >= maxHealth) return;
        health += num;
        if (health >= maxHealth) health = maxHealth;

    }
    
    void onPlayerDied()
    {
        if (playerIsDead) return;
        playerIsDead = true;
        StartCoroutine(waitForAnimation());
    }

    IEnumerator waitForAnimation()
    {
        yield return null;
        // Points go to the opponent: when player 1 dies, player 2 is credited, and any other
        // playerNum credits player 1.
        PointsManager.instance.givePlayerPoints(killPoints, playerNum == 1 ? 2:1);
        animator.SetBool("Dead", true);
        yield return new WaitForSeconds(3);
        playerRespawn();
        yield return null;
    }
    
    
    
    void playerRespawn()
    {
        // Restores full health and the spawn position used by init, and updates the health bar
        // before clearing the death flag so that input resumes.
        health = maxHealth;
        if (playerNum == 1) transform.position = respawnPoints[0].position;
        else transform.position = respawnPoints[1].position;

        UIChange.instance.playerDamagedChange(playerNum, health, maxHealth);

        animator.SetBool("Dead", false);
        playerIsDead = false;
    }
    void playerAttack()
    {
        if (playerIsDead) return;
        // Within fireCD seconds of the last attack, the call only clears canAttack. For example,
        // with fireCD 0.5 and a shot at 2.0, any press before 2.5 does nothing.
        if (Time.time < lastFire + fireCD)
        {
            canAttack = false;
            return;
        }
        lastFire = Time.time;
        canAttack = true;
        switch (playerInMainHand)
        {
            case Weapon.WeaponType.MELLE:
                playerIsAttack = true;
                StartCoroutine(waitInTheAttack());
                break;
            case Weapon.WeaponType.GUN:
                // Each player fires from its own muzzle object, and the Rifle applies its own
                // cooldown on top of this one.
                if (playerNum == 1) Rifle.instance.Fire(firePosPlayer1);
                else Rifle.instance.Fire(firePosPlayer2);
                break;
        }
    }

    void playerPressKey()
    {
        if (playerIsDead) return;
        if (InputSystem.instance.playerOne_Attack() && playerNum == 1)
        {
            playerAttack();
        }
        if (InputSystem.instance.playerTwo_Attack() && playerNum == 2)
        {
            playerAttack();
        }
        if (Input.GetKeyDown(KeyCode.Q) && playerNum == 1)
        {
            onPlayerSwitchWeapon();
            // After the switch, GUN maps to image 2 and MELLE to image 1, which UIChange shows as
            // the gun or sword sprite.
            UIChange.instance.weaponImageChange(1, playerInMainHand == Weapon.WeaponType.GUN ? 2 : 1);
        }
        if (Input.GetKeyDown(KeyCode.Keypad9) && playerNum == 2)
        {
            onPlayerSwitchWeapon();
            UIChange.instance.weaponImageChange(2, playerInMainHand == Weapon.WeaponType.GUN ? 2 : 1);
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            openMenu();
        }
    }
    void onPlayerSwitchWeapon()
    {
        if(playerInMainHand==Weapon.WeaponType.MELLE)
        {
            playerInMainHand = Weapon.WeaponType.GUN;
            weaponObject[0].SetActive(false);
            weaponObject[1].SetActive(true);
        }
        else 
        {
            playerInMainHand = Weapon.WeaponType.MELLE;
            weaponObject[0].SetActive(true);
            weaponObject[1].SetActive(false);
        }
    }
    public void playAnimation(string name)
    {
        animator.SetTrigger(name);
    }
    void playerIsDefenseJudge()
    {
        // When stamina is exactly zero, defense is turned off. Otherwise a key press turns defense
        // on and subtracts one frame's deltaTime from stamina.
        if (playerStamina == 0)
        {
            playerIsDefense = false;
            return;
        }
        if (Input.GetKeyDown(KeyCode.X) && playerNum == 1)
        {
            playerStamina -= Time.deltaTime;
            playerIsDefense = true;
        }
        if (Input.GetKeyDown(KeyCode.Keypad7) && playerNum == 2)
        {
            playerStamina -= Time.deltaTime;
            playerIsDefense = true;
        }
    }
    public void openMenu()
    {
        if (playerOpenMenu)
        {
            playerOpenMenu = false;
            menu.SetActive(false);
            Time.timeScale = 1;
        }
        else
        {
            menu.SetActive(true);
            // A timeScale of 0 makes Time.deltaTime zero, which freezes movement and gravity.
            // Update still reads keys, so Escape can close the menu.
            Time.timeScale = 0;
            playerOpenMenu = true;
        }
    }

    void gravitySystem()
    {
        Velocity.y -= Gravity*Time.deltaTime;
        characterController.Move(Velocity * Time.deltaTime);
        // Once the player is grounded and falling, the velocity is reset to a small downward -2,
        // which keeps the controller pressed to the ground instead of building up speed.
        if(isGround()&&Velocity.y<0)
        {
            Velocity.y=-2;
        }
        // Falling below y = 0 deals maxHealth damage, which kills a living player and triggers the
        // normal respawn.
        if (this.transform.position.y < 0)
        {
            playerTakingDamage(maxHealth);
        }
    }
    bool isGround()
    {
        return Physics.Raycast(checkPos.position,Vector3.down, maxCheckDis, 64 );
    }
    public int trapedSpeed = 1;
    

    IEnumerator waitInTheAttack()
    {
        yield return new WaitForSeconds(0.05f);
        playerIsAttack = false;
    }
}
