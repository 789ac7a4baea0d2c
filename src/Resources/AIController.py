# Flies a generated craft: picks an enemy, leads it and fires when the shot lines up.
# Game classes live in the global namespace, so each imports as a top-level name.
from UnityEngine import Vector3
import ClevernessUtil, ComponentUtil, ContactManager, Craft, Propulsion, Steering, WeaponController


class AIController:
    def __init__(self, pyb):
        # The controller object sits under the craft's Cockpit.
        self.craft = ComponentUtil.findInLineage[Craft](pyb.gameObject)
        self.contacts = self.craft.GetComponentInChildren[ContactManager]()
        self.weapons = self.craft.GetComponentInChildren[WeaponController]()
        self.steering = self.craft.GetComponentInChildren[Steering]()
        self.craft.GetComponentInChildren[Propulsion]().setThrottle(0.8)

    def update(self):
        target = self.contacts.currentTarget() or self.contacts.selectPriorityEnemy()
        if target is None:
            return
        here = self.craft.transform.position
        nose = self.craft.transform.forward
        distance = Vector3.Distance(here, target.transform.position)
        self.weapons.chooseClosestWeapon(distance, Vector3.Angle(target.transform.position - here, nose))
        system = self.weapons.currentSystem()
        aim = ClevernessUtil.predictInterceptPoint(here, system.ordinanceVelocity, target.gameObject)
        self.steering.steerTowardsPoint(aim, 1.0)
        # effectiveAoa is the cosine of the widest angle off the nose worth shooting at.
        if distance <= self.weapons.activeRange() and Vector3.Dot((aim - here).normalized, nose) > system.effectiveAoa:
            self.weapons.fireActiveWeapon()
